namespace SOLRAZO.GalleryRender.API {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ImageHelperSoapClient : System.ServiceModel.ClientBase<SOLRAZO.GalleryRender.API.ImageHelperSoap>, SOLRAZO.GalleryRender.API.ImageHelperSoap {

        public ImageHelperSoapClient() {
        }

        public ImageHelperSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public ImageHelperSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ImageHelperSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public ImageHelperSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SOLRAZO.GalleryRender.API.HelloWorldResponse SOLRAZO.GalleryRender.API.ImageHelperSoap.HelloWorld(SOLRAZO.GalleryRender.API.HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        /// <summary>
        /// 测试方法
        ///  </summary>
        /// <returns>
        /// Success
        /// 结果： 
        /// </returns>
        public string HelloWorld() {
            SOLRAZO.GalleryRender.API.HelloWorldRequest inValue = new SOLRAZO.GalleryRender.API.HelloWorldRequest();
            inValue.Body = new SOLRAZO.GalleryRender.API.HelloWorldRequestBody();
            SOLRAZO.GalleryRender.API.HelloWorldResponse retVal = ((SOLRAZO.GalleryRender.API.ImageHelperSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SOLRAZO.GalleryRender.API.HelloWorldResponse> SOLRAZO.GalleryRender.API.ImageHelperSoap.HelloWorldAsync(SOLRAZO.GalleryRender.API.HelloWorldRequest request) {
            return base.Channel.HelloWorldAsync(request);
        }
        
        /// <summary>
        /// 测试方法
        ///  </summary>
        /// <returns>
        /// Success
        /// 结果： 
        /// </returns>
        public System.Threading.Tasks.Task<SOLRAZO.GalleryRender.API.HelloWorldResponse> HelloWorldAsync() {
            SOLRAZO.GalleryRender.API.HelloWorldRequest inValue = new SOLRAZO.GalleryRender.API.HelloWorldRequest();
            inValue.Body = new SOLRAZO.GalleryRender.API.HelloWorldRequestBody();
            return ((SOLRAZO.GalleryRender.API.ImageHelperSoap)(this)).HelloWorldAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SOLRAZO.GalleryRender.API.UploadImageResponse SOLRAZO.GalleryRender.API.ImageHelperSoap.UploadImage(SOLRAZO.GalleryRender.API.UploadImageRequest request) {
            return base.Channel.UploadImage(request);
        }
        
        /// <summary>
        /// 上传图片
        ///  </summary>
        /// <param name="fileName">图片名</param>
        /// <param name="savePath">保存目录</param>
        /// <param name="img">图片流</param>
        /// <returns>
        /// Success
        /// 结果： 
        /// </returns>
        public bool UploadImage(string fileName, string savePath, byte[] img) {
            SOLRAZO.GalleryRender.API.UploadImageRequest inValue = new SOLRAZO.GalleryRender.API.UploadImageRequest();
            inValue.Body = new SOLRAZO.GalleryRender.API.UploadImageRequestBody();
            inValue.Body.fileName = fileName;
            inValue.Body.savePath = savePath;
            inValue.Body.img = img;
            SOLRAZO.GalleryRender.API.UploadImageResponse retVal = ((SOLRAZO.GalleryRender.API.ImageHelperSoap)(this)).UploadImage(inValue);
            return retVal.Body.UploadImageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SOLRAZO.GalleryRender.API.UploadImageResponse> SOLRAZO.GalleryRender.API.ImageHelperSoap.UploadImageAsync(SOLRAZO.GalleryRender.API.UploadImageRequest request) {
            return base.Channel.UploadImageAsync(request);
        }
        
        /// <summary>
        /// 上传图片
        ///  </summary>
        /// <param name="fileName">图片名</param>
        /// <param name="savePath">保存目录</param>
        /// <param name="img">图片流</param>
        /// <returns>
        /// Success
        /// 结果： 
        /// </returns>
        public System.Threading.Tasks.Task<SOLRAZO.GalleryRender.API.UploadImageResponse> UploadImageAsync(string fileName, string savePath, byte[] img) {
            SOLRAZO.GalleryRender.API.UploadImageRequest inValue = new SOLRAZO.GalleryRender.API.UploadImageRequest();
            inValue.Body = new SOLRAZO.GalleryRender.API.UploadImageRequestBody();
            inValue.Body.fileName = fileName;
            inValue.Body.savePath = savePath;
            inValue.Body.img = img;
            return ((SOLRAZO.GalleryRender.API.ImageHelperSoap)(this)).UploadImageAsync(inValue);
        }
    }
}
