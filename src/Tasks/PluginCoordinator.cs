using System.Xml;

namespace BelveNex.Tasks
{
    /// <summary>
    /// Knows the kinds of step a task can hold and makes the step object for a step element:
    /// AMCOMMENT, AMREGION and AMENDREGION have their own kinds, any other element holding step
    /// elements is a block, and any other element is an executable step. It keeps no state, so
    /// one coordinator serves any number of reads.
    /// </summary>
    public class PluginCoordinator
    {
        /// <summary>
        /// Makes the step for an element and fills in what is particular to its kind. The id,
        /// disabled flag, index and child steps are left to the reader.
        /// </summary>
        public Step CreateStep(XmlElement element)
        {
            switch (element.Name)
            {
                case "AMCOMMENT":
                    return new Comment { Body = element.InnerText };
                case "AMREGION":
                    return new Region { Description = element.GetAttribute("DESCRIPTION") };
                case "AMENDREGION":
                    return new EndRegion { Aml = GetStepAml(element) };
                default:
                    ExecutableStep step = HoldsElements(element) ? new StepBlock() : new ExecutableStep();
                    step.Aml = GetStepAml(element);
                    return step;
            }
        }

        private static bool HoldsElements(XmlElement element)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The element's markup with its DISABLED attribute and child elements removed, and
        /// written as an empty element when nothing is left inside it. A disable or a change
        /// to a child step therefore does not change the step's own Aml.
        /// </summary>
        private static string GetStepAml(XmlElement element)
        {
            XmlElement copy = (XmlElement)element.CloneNode(true);
            copy.RemoveAttribute("DISABLED");

            for (int i = copy.ChildNodes.Count - 1; i >= 0; i--)
            {
                if (copy.ChildNodes[i] is XmlElement)
                {
                    copy.RemoveChild(copy.ChildNodes[i]);
                }
            }

            if (!copy.HasChildNodes)
            {
                copy.IsEmpty = true;
            }

            return copy.OuterXml;
        }
    }
}
