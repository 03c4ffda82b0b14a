/*
 * Chooses and runs the comparer for a pair of automation constructs and offers lookups over
 * packages and records. GetDifferences stores both packages on the instance and picks a comparer
 * by construct type, or by trigger type for triggers. It passes the comparer the display name of
 * whoever locked the second object. The stored packages back the PackageIdentifier lookup, while
 * the name helpers depend on the caller-assigned GetRecord delegate. Failures are passed to the
 * exception manager and turned into a single error Difference rather than thrown.
 */
using System;
using System.Collections.Generic;
using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using Metadata = BelveNex.Resources.Revisions.Metadata.R;

namespace BelveNex.Revisions
{
    public class RevisionManager
    {
        /// <summary>
        /// Supplies a record for an ID and construct type; GetConditionName, GetAgentName and
        /// GetUserName all go through it, and the agent and user helpers fall back when it returns
        /// null.
        /// </summary>
        public delegate AutomationConstruct GetAutomationConstructByType(string ResourceID, ConstructType theConstructType);

        /// <summary>
        /// Selects which stored package ResolveWIPropertiesConstructByWIConstructId searches.
        /// </summary>
        public enum PackageIdentifier
        {
            FirstPackage, SecondPackage
        }
        
        public GetAutomationConstructByType GetRecord { get; set; }

        /// <summary>
        /// Overwritten on every GetDifferences call, so the PackageIdentifier lookup reads the
        /// packages of the most recent comparison.
        /// </summary>
        internal PackageConstruct1100 FirstPackage { get; set; }

        internal PackageConstruct1100 SecondPackage { get; set; }
        public RevisionManager()
        {
            

        }
        //Begin Methods
        public List<Difference> GetDifferences(AutomationConstruct FirstObject, PackageConstruct1100 FirstPackage, AutomationConstruct SecondObject, PackageConstruct1100 SecondPackage)
        {
            // Returns the comparer's Differences, or a new empty list when the types differ or no
            // comparer matches; for example, a Workflow compared with a Task yields an empty list.
            try
            {
                BaseCompare theComparer = null;
                // Stored first so that ResolveWIPropertiesConstructByWIConstructId, which reads
                // these properties, sees the packages of this call.
                this.FirstPackage = FirstPackage;
                this.SecondPackage = SecondPackage;
                

                // A type mismatch skips comparer selection entirely and leaves theComparer null.
                if (FirstObject.Type == SecondObject.Type)
                {
                    switch (FirstObject.Type)
                    {
                        case ConstructType.Workflow:
                            // Workflow and task comparers receive this manager; the trigger and
                            // process comparers are built without it.
                            theComparer = new WorkflowCompare(this);
                            
                            break;
                        case ConstructType.Task:
                            theComparer = new TaskCompare(this);
                            
                            break;
                        // Both trigger kinds share one factory keyed on the first object's
                        // TriggerType; the second object's trigger type is not consulted.
                        case ConstructType.WorkflowTrigger:
                        case ConstructType.Trigger:
                            theComparer = this.GetTriggerCompare(FirstObject as TriggerConstruct);
                            break;
                        case ConstructType.Process:
                            theComparer = new ProcessCompare();
                            break;
                        default:
                            break;
                    }
                }
                if (theComparer != null)
                {
                    // The second object's LockedBy becomes a display name first: empty when unset,
                    // the user's name when GetRecord finds one, otherwise the raw ID.
                    theComparer.Compare(FirstObject, SecondObject, GetUserName(SecondObject.LockedBy));
                    return theComparer.Differences;
                }
                else
                    return new List<Difference>();
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown inside the comparer, is wrapped with this
                // class's name, handed to the exception manager, and replaced by a one-entry list
                // holding the generic reporting error text.
                ExceptionManager.HandleException(new RevisionsException("BelveNex.Revisions.RevisionManager", ex));
                return new List<Difference> { new Difference { Description = string.Format(Metadata.DifferenceReportingErrorMessage, "") } };
            }

        }
        #region Compare Helper Methods
        /// <summary>
        /// Maps a trigger type to a fresh comparer; None and any type not listed return null, which
        /// GetDifferences turns into an empty result.
        /// </summary>
        private BaseCompare GetTriggerCompare(TriggerConstruct triggerConstruct)
        {
            BaseCompare theComparer = null;
            switch (triggerConstruct.TriggerType)
            {
                case TriggerType.Startup:
                    theComparer = new StartupTriggerCompare();
                    break;
                case TriggerType.Window:
                    theComparer = new WindowTriggerCompare();
                    break;
                case TriggerType.Schedule:
                    theComparer = new ScheduleTriggerCompare();
                    break;
                case TriggerType.Key:
                    theComparer = new KeyTriggerCompare();
                    break;
                case TriggerType.Idle:
                    theComparer = new IdleTriggerCompare();
                    break;
                case TriggerType.Performance:
                    theComparer = new PerformanceTriggerCompare();
                    break;
                case TriggerType.EventLog:
                    theComparer = new EventLogTriggerCompare();
                    break;
                case TriggerType.File:
                    theComparer = new FileTriggerCompare();
                    break;
                case TriggerType.Process:
                    theComparer = new ProcessTriggerCompare();
                    break;
                case TriggerType.Service:
                    theComparer = new ServiceTriggerCompare();
                    break;
                case TriggerType.SNMP:
                    theComparer = new SNMPTriggerCompare();
                    break;
                case TriggerType.WMI:
                    theComparer = new WMITriggerCompare();
                    break;
                case TriggerType.Database:
                    theComparer = new DatabaseTriggerCompare();
                    break;
                case TriggerType.SharePoint:
                    theComparer = new SharePointTriggerCompare();
                    break;
                case TriggerType.Email:
                    theComparer = new EmailTriggerCompare();
                    break;
                case TriggerType.None:
                    break;
                default:
                    break;
            }

            return theComparer;
        }
        #endregion

        #region Resolvers
        /// <summary>
        /// Searches each workflow in package order, checking its items before its triggers, and
        /// returns the first construct whose ID matches, or null when none does; a matching
        /// workflow trigger is returned through the item type.
        /// </summary>
        public WorkFlowItemConstruct ResolveWIConstructFromPackageByWIConstructId(string wiConstructId, PackageConstruct1100 thePackage)
        {
            foreach (WorkFlowConstruct workflow in thePackage.WorkFlows)
            {
                foreach (WorkFlowItemConstruct wi in workflow.Items)
                {
                    if (wi.ID == wiConstructId)
                    {
                        return wi;
                        
                    }
                }

                foreach (WorkFlowTriggerConstruct wftrigger in workflow.Triggers)
                {
                    if (wftrigger.ID == wiConstructId)
                    {
                        return wftrigger;
                       
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the first package unless SecondPackage is asked for, and returns the first
        /// properties construct whose ParentID equals the ID, or null when none does.
        /// </summary>
        public WorkflowItemPropertiesConstruct ResolveWIPropertiesConstructByWIConstructId(string wiConstructId, PackageIdentifier packageIdentifier)
        {
            WorkflowItemPropertiesConstruct returnVal = null;

            PackageConstruct1100 thePackage = FirstPackage;
            if (packageIdentifier == PackageIdentifier.SecondPackage)
                thePackage = SecondPackage;

            foreach (WorkflowItemPropertiesConstruct wiproperties in thePackage.WorkflowItemProperties)
            {
                if (wiproperties.ParentID.Equals(wiConstructId))
                {
                    returnVal = wiproperties;
                    break;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Null, empty or whitespace IDs return null at once. Otherwise tasks, triggers, workflows,
        /// processes and folders are searched in that order and the first match wins, so an ID
        /// present in two collections resolves to the earlier one.
        /// </summary>
        public AutomationConstruct ResolveAutomationConstructFromPackageByAutomationConstructID(string constructID, PackageConstruct1100 thePackage)
        {
            AutomationConstruct returnVal = null;
            if (String.IsNullOrWhiteSpace(constructID))
                return null;

            foreach (AutomationConstruct task in thePackage.Tasks)
            {
                if (task.ID == constructID)
                {
                    return task;
                }
            }
            foreach (AutomationConstruct trigger in thePackage.Triggers)
            {
                if (trigger.ID == constructID)
                {
                    return trigger;
                }
            }
            foreach (AutomationConstruct workflow in thePackage.WorkFlows)
            {
                if (workflow.ID == constructID)
                {
                    return workflow;
                }
            }
            foreach (AutomationConstruct process in thePackage.Processes)
            {
                if (process.ID == constructID)
                {
                    return process;
                }
            }
           
            foreach (AutomationConstruct folderConstruct in thePackage.Folders)
            {
                if (folderConstruct.ID == constructID)
                {
                    return folderConstruct;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Only WorkflowProperties, WorkflowItemProperties and TaskProperties are handled, each by
        /// its own collection; the first construct whose ParentID matches is returned, and any
        /// other type or no match gives null.
        /// </summary>
        public AutomationConstruct ResolveFromPackageByParentIDAndType(string ID, ConstructType theType, PackageConstruct1100 thePackage)
        {
            AutomationConstruct returnVal = null;
            if (theType == ConstructType.WorkflowProperties)
            {
                foreach (AutomationConstruct wfProperties in thePackage.WorkFlowProperties)
                {
                    if (wfProperties.ParentID == ID)
                    {
                        returnVal = wfProperties;
                        break;
                    }
                }
            }
            if (theType == ConstructType.WorkflowItemProperties)
            {
                foreach (AutomationConstruct wfiProperties in thePackage.WorkflowItemProperties)
                {
                    if (wfiProperties.ParentID == ID)
                    {
                        returnVal = wfiProperties;
                        break;
                    }
                }
            }
            if (theType == ConstructType.TaskProperties)
            {
                foreach (AutomationConstruct taskProperties in thePackage.TaskProperties)
                {
                    if (taskProperties.ParentID == ID)
                    {
                        returnVal = taskProperties;
                        break;
                    }
                }
            }
            return returnVal;
        }
        #endregion

        #region Get Differences Helpers
        /// <summary>
        /// Looks the ID up as a Trigger record through GetRecord and returns that record's Name.
        /// </summary>
        internal string GetConditionName(string conditionID)
        {
            return ((TriggerConstruct)this.GetRecord(conditionID, ConstructType.Trigger)).Name;
        }

        /// <summary>
        /// Fixed system agent names take priority; otherwise the agent record's Name is used. For
        /// example, an ID that is neither a system ID nor found by GetRecord yields an empty
        /// string.
        /// </summary>
        internal string GetAgentName(string agentID)
        {
            string agentName = this.GetSystemAgentName(agentID);
            if (string.IsNullOrEmpty(agentName))
            {
                AgentConstruct agent = (AgentConstruct)this.GetRecord(agentID, ConstructType.Agent);
                if (agent != null)
                {
                    agentName = agent.Name;
                }
            }
            return agentName;
        }

        /// <summary>
        /// Null or empty IDs give an empty string without calling GetRecord; an ID that GetRecord
        /// cannot resolve is returned unchanged, so u1 with no record yields u1.
        /// </summary>
        internal string GetUserName(string userID)
        {
            string sUser = string.Empty;
            if (!string.IsNullOrEmpty(userID))
            {
                UserConstruct user = (UserConstruct)GetRecord(userID, ConstructType.UserAccount);
                if (user != null)
                {
                    sUser = user.Name;
                }
                else
                {
                    sUser = userID;
                }
            }
            return sUser;
        }

        /// <summary>
        /// Matches the ID exactly and case-sensitively against five fixed identifiers, each tied to
        /// a label from the metadata resources; any other ID returns an empty string, which
        /// GetAgentName treats as not found.
        /// </summary>
        internal string GetSystemAgentName(string agentID)
        {
            if (agentID.Equals("{C1E0C335-CF54-42f0-AA90-BB2854E37E8A}"))
            {
                return Metadata.SystemTriggeredAgent;
            }
            else if (agentID.Equals("{2C046FDD-97A9-4a79-B34F-0C7A97E9CE69}"))
            {
                return Metadata.SystemConditionAgent;
            }
            else if (agentID.Equals("{AC557F76-ABFF-4860-9ED4-259CC8758C76}"))
            {
                return Metadata.SystemPreviousAgent;
            }
            else if (agentID.Equals("{CC3AD52F-C1DC-4d24-B6BE-32467159C86C}"))
            {
                return Metadata.SystemDefaultAgent;
            }
            else if (agentID.Equals("{EEF25965-316C-4a47-98F7-8D113F76333D}"))
            {
                return Metadata.SystemVariableAgent;
            }
            else
                return string.Empty;
        }
        
        #endregion

    }
}
