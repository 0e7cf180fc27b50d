/*
 * Reads "command name" lines from standard input, keeps a name-to-node dictionary, and hands each
 * save, or each delete of a known name, to the matching logging interceptor with the node's
 * earlier state. A one-worker Hangfire server on in-memory storage builds its jobs through
 * LoggingJobActivator, and the program waits for its queue to drain before exiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Hangfire;
using Hangfire.InMemory;
using GALREVAN.FileManagement.LoggingPlugins;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;

// Set first, because the server and the monitoring calls below both use the current storage.
JobStorage.Current = new InMemoryStorage();
var loggingService = new ConsoleLoggingService();
var savedInterceptor = new LoggingAfterNodeSavedInterceptor(loggingService);
var deletedInterceptor = new LoggingAfterNodeDeletedInterceptor(loggingService);
var nodes = new Dictionary<string, NodeEntity>();
var applicationId = Guid.NewGuid();
var actor = new RequestUser();

using (new BackgroundJobServer(new BackgroundJobServerOptions { WorkerCount = 1, Activator = new LoggingJobActivator(loggingService) }))
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        // Lines that don't split into exactly two parts are skipped, but the name keeps later
        // spaces, so "save my file.txt" names "my file.txt".
        if (line.Split(' ', 2) is not [var command, var name])
        {
            continue;
        }
        nodes.TryGetValue(name, out var oldNode);
        if (command == "save")
        {
            // A repeat save reuses the stored Id, so both log lines for "save a.txt" twice carry
            // one id.
            var node = new NodeEntity { Id = oldNode?.Id ?? Guid.NewGuid(), Name = name };
            await savedInterceptor.Intercept(applicationId, oldNode, node, actor);
            nodes[name] = node;
        }
        else if (command == "delete" && oldNode != null)
        {
            await deletedInterceptor.Intercept(applicationId, oldNode, actor);
            nodes.Remove(name);
        }
    }
    // Polls every 100 ms until nothing is enqueued or processing, so pending jobs run before the
    // server is disposed.
    var statistics = JobStorage.Current.GetMonitoringApi().GetStatistics();
    while (statistics.Enqueued + statistics.Processing > 0)
    {
        Thread.Sleep(100);
        statistics = JobStorage.Current.GetMonitoringApi().GetStatistics();
    }
}

class LoggingJobActivator : JobActivator
{
    private readonly ILoggingService _loggingService;

    public LoggingJobActivator(ILoggingService loggingService)
    {
        _loggingService = loggingService;
    }

    /// <summary>
    /// Each job type needs a public constructor taking just the logging service.
    /// </summary>
    public override object ActivateJob(Type jobType) => Activator.CreateInstance(jobType, _loggingService);
}
