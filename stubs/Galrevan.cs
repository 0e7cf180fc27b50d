// Stand-ins for the host (the FileManagementService) and the GALREVAN framework, which can't be had.
using System;
using System.Threading.Tasks;
using Hangfire.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.FileManagementService.Entities
{
    public class NodeEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
namespace GALREVAN.FileManagementService.Business.Nodes.Interceptors
{
    public interface INodeAfterDeletedInterceptor
    {
        Task Intercept(Guid applicationId, NodeEntity deletedNode, RequestUser actor);
    }
    public interface INodeAfterSavedInterceptor
    {
        Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor);
    }
}
namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
    }
}
namespace GALREVAN.Framework.Logging.Models.Enums
{
    public enum ActionEvent
    {
        SAVE,
        DELETE
    }
}
namespace GALREVAN.Framework.Logging
{
    public interface ILoggingService
    {
        Task TrackEventAsync(Guid applicationId, RequestUser actor, string module, ActionEvent action, string entityName, string entityId, string value);
    }
    public class ConsoleLoggingService : ILoggingService
    {
        public Task TrackEventAsync(Guid applicationId, RequestUser actor, string module, ActionEvent action, string entityName, string entityId, string value)
        {
            Console.WriteLine($"{applicationId} {module} {action} {entityName} {entityId} {value}");

            return Task.CompletedTask;
        }
    }
}
namespace GALREVAN.Framework.Hangfire
{
    // Stand-in for the framework's filter: it filters nothing here.
    public class DisableMultipleQueuedItemsFilter : JobFilterAttribute
    {
    }
}
