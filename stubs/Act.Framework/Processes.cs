// Stand-in for the CRM's SDK (Act.Framework.Opportunities): opportunity processes and their
// stages, and the stage of an opportunity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Act.Framework.Opportunities
{
    public enum ProcessStatus
    {
        Active = 1
    }

    /// <summary>The data of a stage to create.</summary>
    public partial struct StageInfo
    {
        public string Name;
        public string Description;
        public int Ordinal;
        public int Probability;
    }

    public partial class Stage
    {
        internal Stage(Process process, StageInfo info)
        {
            Process = process;
            Name = info.Name;
            Description = info.Description;
            Number = info.Ordinal;
            Probability = info.Probability;
        }

        public Guid ID { get; } = Guid.NewGuid();
        public Process Process { get; internal set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Number { get; set; }
        public int Probability { get; set; }
    }

    public partial class Process
    {
        internal Process(string name, string description, ProcessStatus status)
        {
            Name = name;
            Description = description;
            Status = status;
        }

        public Guid ID { get; } = Guid.NewGuid();
        public string Name { get; internal set; }
        public string Description { get; internal set; }
        public ProcessStatus Status { get; internal set; }
        internal readonly List<Stage> stages = new List<Stage>();
        public Stage[] Stages => stages.OrderBy(s => s.Number).ToArray();
    }

    public partial class StageManager
    {
        private readonly ActFramework framework;

        internal StageManager(ActFramework framework)
        {
            this.framework = framework;
        }

        private List<Process> List => framework.Store.Processes;

        public Process[] Processes
        {
            get { lock (framework.Store.Sync) return List.ToArray(); }
        }

        public Process CreateProcess(string name, string description, ProcessStatus status, StageInfo[] stages)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A process needs a name.");
            lock (framework.Store.Sync)
            {
                if (List.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("A process named \"" + name + "\" already exists.");
                Process process = new Process(name, description, status);
                foreach (StageInfo info in stages ?? new StageInfo[0])
                    AddStage(process, info);
                List.Add(process);
                return process;
            }
        }

        private static void AddStage(Process process, StageInfo info)
        {
            if (string.IsNullOrEmpty(info.Name)) throw new ArgumentException("A stage needs a name.");
            if (process.stages.Any(s => string.Equals(s.Name, info.Name, StringComparison.OrdinalIgnoreCase)))
                throw new ActException("The process " + process.Name + " already has a stage named \"" + info.Name + "\".");
            process.stages.Add(new Stage(process, info));
        }

        /// <summary>Renames a process, adds new stages, keeps the changed ones and removes the deleted ones.</summary>
        public void UpdateProcess(Process process, string name, string description, ProcessStatus status, StageInfo[] newStages, Stage[] updatedStages, Stage[] deletedStages)
        {
            if (process == null) throw new ArgumentNullException(nameof(process));
            lock (framework.Store.Sync)
            {
                if (!List.Contains(process)) throw new ActException("The process " + process.Name + " does not exist.");
                process.Name = name;
                process.Description = description;
                process.Status = status;
                foreach (Stage s in deletedStages ?? new Stage[0]) process.stages.Remove(s);
                foreach (Stage s in updatedStages ?? new Stage[0])
                    if (s.Process != process) throw new ActException("The stage " + s.Name + " belongs to another process.");
                foreach (StageInfo info in newStages ?? new StageInfo[0]) AddStage(process, info);
            }
        }

        public Stage GetStage(Guid id) => Processes.SelectMany(p => p.stages).FirstOrDefault(s => s.ID == id);

        public Stage[] GetStages(string name) => Processes.SelectMany(p => p.stages).Where(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
    }

    public partial class Opportunity
    {
        /// <summary>The stage (and so the process) of the opportunity.</summary>
        public Stage Stage
        {
            get => Get("__StageID") is Guid id ? manager?.framework.StageManager.GetStage(id) : null;
            set
            {
                Set("__StageID", value?.ID);
                Set("Stage", value?.Name);
                Set("Process", value?.Process?.Name);
            }
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<Opportunities.Process> Processes = new List<Opportunities.Process>();
    }
}
