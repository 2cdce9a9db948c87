namespace WindowsFormsApp.APIUpload {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ImageHelperSoapClient : System.ServiceModel.ClientBase<WindowsFormsApp.APIUpload.ImageHelperSoap>, WindowsFormsApp.APIUpload.ImageHelperSoap {
        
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
        WindowsFormsApp.APIUpload.HelloWorldResponse WindowsFormsApp.APIUpload.ImageHelperSoap.HelloWorld(WindowsFormsApp.APIUpload.HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        public string HelloWorld() {
            WindowsFormsApp.APIUpload.HelloWorldRequest inValue = new WindowsFormsApp.APIUpload.HelloWorldRequest();
            inValue.Body = new WindowsFormsApp.APIUpload.HelloWorldRequestBody();
            WindowsFormsApp.APIUpload.HelloWorldResponse retVal = ((WindowsFormsApp.APIUpload.ImageHelperSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WindowsFormsApp.APIUpload.HelloWorldResponse> WindowsFormsApp.APIUpload.ImageHelperSoap.HelloWorldAsync(WindowsFormsApp.APIUpload.HelloWorldRequest request) {
            return base.Channel.HelloWorldAsync(request);
        }
        
        public System.Threading.Tasks.Task<WindowsFormsApp.APIUpload.HelloWorldResponse> HelloWorldAsync() {
            WindowsFormsApp.APIUpload.HelloWorldRequest inValue = new WindowsFormsApp.APIUpload.HelloWorldRequest();
            inValue.Body = new WindowsFormsApp.APIUpload.HelloWorldRequestBody();
            return ((WindowsFormsApp.APIUpload.ImageHelperSoap)(this)).HelloWorldAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WindowsFormsApp.APIUpload.UploadImageResponse WindowsFormsApp.APIUpload.ImageHelperSoap.UploadImage(WindowsFormsApp.APIUpload.UploadImageRequest request) {
            return base.Channel.UploadImage(request);
        }
        
        public bool UploadImage(string fileName, string savePath, byte[] img) {
            WindowsFormsApp.APIUpload.UploadImageRequest inValue = new WindowsFormsApp.APIUpload.UploadImageRequest();
            inValue.Body = new WindowsFormsApp.APIUpload.UploadImageRequestBody();
            inValue.Body.fileName = fileName;
            inValue.Body.savePath = savePath;
            inValue.Body.img = img;
            WindowsFormsApp.APIUpload.UploadImageResponse retVal = ((WindowsFormsApp.APIUpload.ImageHelperSoap)(this)).UploadImage(inValue);
            return retVal.Body.UploadImageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WindowsFormsApp.APIUpload.UploadImageResponse> WindowsFormsApp.APIUpload.ImageHelperSoap.UploadImageAsync(WindowsFormsApp.APIUpload.UploadImageRequest request) {
            return base.Channel.UploadImageAsync(request);
        }
        
        public System.Threading.Tasks.Task<WindowsFormsApp.APIUpload.UploadImageResponse> UploadImageAsync(string fileName, string savePath, byte[] img) {
            WindowsFormsApp.APIUpload.UploadImageRequest inValue = new WindowsFormsApp.APIUpload.UploadImageRequest();
            inValue.Body = new WindowsFormsApp.APIUpload.UploadImageRequestBody();
            inValue.Body.fileName = fileName;
            inValue.Body.savePath = savePath;
            inValue.Body.img = img;
            return ((WindowsFormsApp.APIUpload.ImageHelperSoap)(this)).UploadImageAsync(inValue);
        }
    }
}
