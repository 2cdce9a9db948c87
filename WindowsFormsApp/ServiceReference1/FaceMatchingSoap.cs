using System.CodeDom.Compiler;

namespace WindowsFormsApp.ServiceReference1
{
    /// <remarks/>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "ServiceReference1.FaceMatchingSoap")]
    public interface FaceMatchingSoap
    {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/HelloWorld", ReplyAction = "*")]
        HelloWorldResponse HelloWorld(HelloWorldRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/HelloWorld", ReplyAction = "*")]
        System.Threading.Tasks.Task<HelloWorldResponse> HelloWorldAsync(HelloWorldRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/UploadFileToGallery", ReplyAction = "*")]
        UploadFileToGalleryResponse UploadFileToGallery(UploadFileToGalleryRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/UploadFileToGallery", ReplyAction = "*")]
        System.Threading.Tasks.Task<UploadFileToGalleryResponse> UploadFileToGalleryAsync(UploadFileToGalleryRequest request);
    }
}
