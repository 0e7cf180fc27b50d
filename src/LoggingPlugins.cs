/*
 * Turns node deletions and saves into audit log entries. Each Intercept call enqueues a Hangfire
 * background job and returns a completed task at once, so logging runs after the request rather
 * than inside it. The job builds a short bracketed message from the node name and passes it to the
 * logging service under the "FileManagement" category, keyed by the node's id.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Hangfire;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.Nodes.Interceptors;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Hangfire;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.FileManagement.LoggingPlugins
{
    public class LoggingAfterNodeDeletedInterceptor : INodeAfterDeletedInterceptor
    {
        private readonly ILoggingService _loggingService;

        public int Order { get; set; } = 3;

        public LoggingAfterNodeDeletedInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }
        public virtual Task Intercept(Guid applicationId, NodeEntity deletedNode, RequestUser actor)
        {
            // Hangfire serializes the lambda's arguments into the job, so the job works from the
            // node and actor values captured here, not from later changes to them.
            BackgroundJob.Enqueue(() => InterceptorJob(applicationId, deletedNode, actor));

            return Task.CompletedTask;
        }

        [DisableMultipleQueuedItemsFilter]
        public virtual async Task InterceptorJob(Guid applicationId, NodeEntity deletedNode, RequestUser actor)
        {
            string val = BuildLoggingMsg(deletedNode);
            // The deleted node's id string becomes the logged object key, with the DELETE action.
            await _loggingService.TrackEventAsync(applicationId, actor, "FileManagement", ActionEvent.DELETE, nameof(NodeEntity), deletedNode.Id.ToString(), val);
        }
        protected virtual string BuildLoggingMsg(NodeEntity deletedNode)
        {
            StringBuilder sb = new StringBuilder();

            // For example, a node named report.pdf gives "DeleteNode[report.pdf]".
            sb.Append($"DeleteNode[{deletedNode.Name}]");
            
            return sb.ToString();
        }
    }
    public class LoggingAfterNodeSavedInterceptor : INodeAfterSavedInterceptor
    {
        private readonly ILoggingService _loggingService;

        public int Order { get; set; } = 5;

        public LoggingAfterNodeSavedInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor)
        {
            // Same enqueue pattern as the delete interceptor; both entities travel with the job so
            // the message can tell creation from modification.
            BackgroundJob.Enqueue(() => InterceptJob(applicationId, oldNodeEntity, updatedNodeEntity, actor));

            return Task.CompletedTask;
        }

        [DisableMultipleQueuedItemsFilter]
        public virtual async Task InterceptJob(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor)
        {
            var val = BuildLoggingMsg(oldNodeEntity, updatedNodeEntity);
            await _loggingService.TrackEventAsync(applicationId, actor, "FileManagement", ActionEvent.SAVE, nameof(NodeEntity), updatedNodeEntity.Id.ToString(), val);
        }
        protected virtual string BuildLoggingMsg(NodeEntity oldEntity, NodeEntity newEntity)
        {
            StringBuilder sb = new StringBuilder();

            // A null old entity marks a newly created node: saving new a.txt logs
            // "CreateNode[a.txt]", while saving an existing one logs "ModifyNode[a.txt]".
            if (oldEntity == null)
            {
                sb.Append($"CreateNode[{newEntity.Name}]");
            }
            else
            {
                sb.Append($"ModifyNode[{newEntity.Name}]");
            }

            return sb.ToString();
        }
    }
}
