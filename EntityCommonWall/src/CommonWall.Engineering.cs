using System;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall in the engineering: its design problem (part 107's factory makes it for the
    /// wall's kind), the messages the checks leave on it and its design tag. The wood wall reads its
    /// design groupings through the problem and adds the stud spacing check's message to it.
    /// </summary>
    public abstract partial class CommonWall
    {
        [NonSerialized]
        private IMemberProblem memberProblem;

        // The messages the checks leave on a wall whose kind has no design problem.
        [NonSerialized]
        private MessageCollection messages;

        private string designTag = string.Empty;

        /// <summary>The wall's design problem, made on first use for its kind (null for a kind the
        /// factory makes none for).</summary>
        public virtual IMemberProblem MemberProblem
        {
            get
            {
                if (memberProblem == null)
                    memberProblem = MemberProblemFactory.CreateMemberProblemInstance(this);
                return memberProblem;
            }
        }

        /// <summary>Where the wall's design came to: its problem's status.</summary>
        public virtual ProblemStatus DesignStatus
        {
            get { return MemberProblem?.Status ?? ProblemStatus.ENGINEER_NOT_RUN; }
        }

        /// <summary>True once the wall was designed, or a check left a message on it.</summary>
        public virtual bool HasEngineeringResults()
        {
            return DesignStatus != ProblemStatus.ENGINEER_NOT_RUN
                || GetMessages(Severity.Error).Count > 0 || GetMessages(Severity.Warning).Count > 0;
        }

        public virtual string DesignTag
        {
            get { return designTag; }
            set { designTag = value ?? string.Empty; }
        }

        private MessageCollection OwnMessages
        {
            get { return messages ?? (messages = new MessageCollection()); }
        }

        /// <summary>The wall's messages of that severity: its problem's, else its own.</summary>
        public virtual MessageCollection GetMessages(Severity s)
        {
            if (MemberProblem != null)
                return MemberProblem.GetMessages(s);
            MessageCollection found = new MessageCollection();
            found.AddRange(OwnMessages.Where(message => message.Type.Severity == s));
            return found;
        }

        public virtual void AddMessage(IMessage newMessage)
        {
            if (MemberProblem != null)
                MemberProblem.AddMessage(newMessage);
            else if (!OwnMessages.Contains(newMessage))
                OwnMessages.Add(newMessage);
        }

        public virtual void RemoveMessage(IMessage iMsg)
        {
            if (MemberProblem != null)
                MemberProblem.RemoveMessage(iMsg);
            else
                OwnMessages.Remove(iMsg);
        }

        public virtual void ResetMessages(Severity s)
        {
            if (MemberProblem != null)
                MemberProblem.ResetMessages(s);
            else
                OwnMessages.RemoveAll(message => message.Type.Severity == s);
        }

        /// <summary>The plan checks on the wall; the common wall has none of its own (its kinds
        /// check their members in RunPDSChecks).</summary>
        public virtual void RunPASChecks(IStructureCheckSettings structureSettings)
        {
        }

        /// <summary>The stability checks on the wall; the common wall has none of its own.</summary>
        public virtual void RunSChecks(IStructureCheckSettings structureSettings)
        {
        }

        /// <summary>The deflection checks on the wall; the common wall has none of its own.</summary>
        public virtual void RunDLSChecks(IStructureCheckSettings structureSettings)
        {
        }

        /// <summary>The hanger checks on the wall; the common wall has none of its own.</summary>
        public virtual void RunHSChecks(IStructureCheckSettings structureSettings)
        {
        }
    }
}
