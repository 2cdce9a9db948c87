namespace WindowsFormsApp.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FaceMatchingSoapClient : System.ServiceModel.ClientBase<WindowsFormsApp.ServiceReference1.FaceMatchingSoap>, WindowsFormsApp.ServiceReference1.FaceMatchingSoap {
        
        public FaceMatchingSoapClient() {
        }
        
        public FaceMatchingSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FaceMatchingSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FaceMatchingSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FaceMatchingSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WindowsFormsApp.ServiceReference1.HelloWorldResponse WindowsFormsApp.ServiceReference1.FaceMatchingSoap.HelloWorld(WindowsFormsApp.ServiceReference1.HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        public string HelloWorld() {
            WindowsFormsApp.ServiceReference1.HelloWorldRequest inValue = new WindowsFormsApp.ServiceReference1.HelloWorldRequest();
            inValue.Body = new WindowsFormsApp.ServiceReference1.HelloWorldRequestBody();
            WindowsFormsApp.ServiceReference1.HelloWorldResponse retVal = ((WindowsFormsApp.ServiceReference1.FaceMatchingSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WindowsFormsApp.ServiceReference1.HelloWorldResponse> WindowsFormsApp.ServiceReference1.FaceMatchingSoap.HelloWorldAsync(WindowsFormsApp.ServiceReference1.HelloWorldRequest request) {
            return base.Channel.HelloWorldAsync(request);
        }
        
        public System.Threading.Tasks.Task<WindowsFormsApp.ServiceReference1.HelloWorldResponse> HelloWorldAsync() {
            WindowsFormsApp.ServiceReference1.HelloWorldRequest inValue = new WindowsFormsApp.ServiceReference1.HelloWorldRequest();
            inValue.Body = new WindowsFormsApp.ServiceReference1.HelloWorldRequestBody();
            return ((WindowsFormsApp.ServiceReference1.FaceMatchingSoap)(this)).HelloWorldAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WindowsFormsApp.ServiceReference1.UploadFileToGalleryResponse WindowsFormsApp.ServiceReference1.FaceMatchingSoap.UploadFileToGallery(WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest request) {
            return base.Channel.UploadFileToGallery(request);
        }
        
        public bool UploadFileToGallery(string gallerykey, string fileName, byte[] image) {
            WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest inValue = new WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest();
            inValue.Body = new WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequestBody();
            inValue.Body.gallerykey = gallerykey;
            inValue.Body.fileName = fileName;
            inValue.Body.image = image;
            WindowsFormsApp.ServiceReference1.UploadFileToGalleryResponse retVal = ((WindowsFormsApp.ServiceReference1.FaceMatchingSoap)(this)).UploadFileToGallery(inValue);
            return retVal.Body.UploadFileToGalleryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WindowsFormsApp.ServiceReference1.UploadFileToGalleryResponse> WindowsFormsApp.ServiceReference1.FaceMatchingSoap.UploadFileToGalleryAsync(WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest request) {
            return base.Channel.UploadFileToGalleryAsync(request);
        }
        
        public System.Threading.Tasks.Task<WindowsFormsApp.ServiceReference1.UploadFileToGalleryResponse> UploadFileToGalleryAsync(string gallerykey, string fileName, byte[] image) {
            WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest inValue = new WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequest();
            inValue.Body = new WindowsFormsApp.ServiceReference1.UploadFileToGalleryRequestBody();
            inValue.Body.gallerykey = gallerykey;
            inValue.Body.fileName = fileName;
            inValue.Body.image = image;
            return ((WindowsFormsApp.ServiceReference1.FaceMatchingSoap)(this)).UploadFileToGalleryAsync(inValue);
        }
    }
}
