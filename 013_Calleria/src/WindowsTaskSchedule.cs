using System;
using TaskScheduler;
using System.Windows.Forms;
/// <summary>
/// Manages tasks in the root Task Scheduler folder through the Task Scheduler COM API.
/// </summary>
public class WindowsTaskSchedule
{
    private static IRegisteredTaskCollection GetAllTasks()
    {
        TaskScheduler.TaskSchedulerClass ts = new TaskScheduler.TaskSchedulerClass();
        ts.Connect(null, null, null, null);
        ITaskFolder rootFolder = ts.GetFolder(@"\");
        // Flag 1 includes hidden tasks, so a hidden task with the same name is still found and
        // replaced.
        IRegisteredTaskCollection tasks = rootFolder.GetTasks(1);

        return tasks;
    }
    public static Boolean IsExists(string taskName)
    {
        Boolean isExist=false;
        IRegisteredTaskCollection tasks = GetAllTasks();
        // The COM collection is 1-based, so the index runs from 1 to Count inclusive.
        for (int i = 1; i <= tasks.Count; i++)
        {
            IRegisteredTask rTask = tasks[i];
            if (rTask.Name == taskName)
            {
                isExist = true; break;
                
            }
        }

        return isExist;
    }
    private static void DeleteTask(string taskName)
    {
        TaskScheduler.TaskSchedulerClass ts = new TaskScheduler.TaskSchedulerClass();
        ts.Connect(null, null, null, null);
        ITaskFolder rootFolder = ts.GetFolder(@"\");

        rootFolder.DeleteTask(taskName, 0);
    }
    /// <summary>
    /// Replaces any same-named task, registers a time trigger repeating every interval, and starts
    /// it at once. interval and startBoundary use Task Scheduler formats, such as "PT5M" for five
    /// minutes and "2024-01-01T08:00:00" for the start.
    /// </summary>
    public static _TASK_STATE CreateTaskScheduler(String creator,string taskName, string path, string interval, string startBoundary, string description)
    {

        try
        {
            if (IsExists(taskName))
            {
                // Deleted first because registering with TASK_CREATE fails when the name already
                // exists.
                DeleteTask(taskName);
            }

            TaskScheduler.TaskSchedulerClass ts = new TaskScheduler.TaskSchedulerClass();
            ts.Connect(null, null, null, null);
            ITaskFolder rootFolder = ts.GetFolder(@"\");
            // Create a new task definition and assign properties
            ITaskDefinition task = ts.NewTask(0);
            task.RegistrationInfo.Author = creator;
            task.RegistrationInfo.Description = description;

            // Create a trigger that fires one time 
            ITimeTrigger timeTrigger = (ITimeTrigger)task.Triggers.Create(
                     _TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);
            timeTrigger.Repetition.Interval = interval;
            timeTrigger.StartBoundary = startBoundary;
            IExecAction execAction = (IExecAction)task.Actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC);
            execAction.Path = path;

            // Zero duration removes the run time limit.
            task.Settings.ExecutionTimeLimit = "PT0S"; //Never Stop
            task.Settings.DisallowStartIfOnBatteries = false;
            task.Settings.RunOnlyIfIdle = false;
            // Register the task in the root folder 
            IRegisteredTask regTask = rootFolder.RegisterTaskDefinition(taskName,
                task, (int)_TASK_CREATION.TASK_CREATE, null,
                null, _TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, "");

            // Run the task 
            IRunningTask runningTask = regTask.Run(null);
            // The state is read right after Run, so it may still be queued rather than running.
            return runningTask.State;
        }
        catch (Exception ex)
        {
            throw ex;
        }


    }
}
