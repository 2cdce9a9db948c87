using System.CodeDom.Compiler;

namespace WindowsFormsApp.APIUpload
{
    /// <remarks/>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "APIUpload.ImageHelperSoap")]
    public interface ImageHelperSoap
    {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/HelloWorld", ReplyAction = "*")]
        HelloWorldResponse HelloWorld(HelloWorldRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/HelloWorld", ReplyAction = "*")]
        System.Threading.Tasks.Task<HelloWorldResponse> HelloWorldAsync(HelloWorldRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/UploadImage", ReplyAction = "*")]
        UploadImageResponse UploadImage(UploadImageRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/UploadImage", ReplyAction = "*")]
        System.Threading.Tasks.Task<UploadImageResponse> UploadImageAsync(UploadImageRequest request);
    }
}
