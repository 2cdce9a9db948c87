using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace SOLRAZO.GalleryRender.API
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="API.ImageHelperSoap")]
    public interface ImageHelperSoap
    {
        [OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        HelloWorldResponse HelloWorld(HelloWorldRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        Task<HelloWorldResponse> HelloWorldAsync(HelloWorldRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/UploadImage", ReplyAction="*")]
        UploadImageResponse UploadImage(UploadImageRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/UploadImage", ReplyAction="*")]
        Task<UploadImageResponse> UploadImageAsync(UploadImageRequest request);
    }
}
