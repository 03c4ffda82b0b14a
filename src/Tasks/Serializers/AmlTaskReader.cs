/*
 * Turns a task's AML text into a Task object. Deserialize walks the top-level nodes with an
 * XmlReader, builds each element through the shared m_Document and passes it to
 * ReadTopLevelElement. That method fills variables and attachments itself and hands functions to
 * ReadFunction, which reads parameters and sends each step to ReadStep; one counter numbers every
 * step there. The attribute helpers throw on values they cannot read, and Deserialize turns those
 * exceptions into null. Dispose drops the shared document, so it follows the last Deserialize.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BelveNex.Tasks.Serializers
{
    /// <summary>
    /// Reads the AML fragment of a task: AMVARIABLE, AMATTACHMENT and AMFUNCTION elements at the
    /// top level, AMPARAMETER elements and step elements inside a function, and child step
    /// elements inside a block. Other top-level elements, XML comments and processing
    /// instructions are skipped. Text that is not well-formed, or a number, flag, type, path or
    /// base64 content that cannot be read, gives null.
    /// </summary>
    internal class AmlTaskReader : ITaskReader
    {
        /// <summary>
        /// Null text gives null. An empty string reads no element and gives a Task whose three
        /// lists are empty.
        /// </summary>
        public Task Deserialize(string aml, PluginCoordinator coordinator)
        {
            if (aml == null)
            {
                return null;
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            // Fragment conformance accepts several root elements side by side, as a task's
            // variable, attachment and function elements are.
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            // Without this, indentation would become whitespace nodes inside the built elements.
            // GetStepAml keeps those nodes, so a block's Aml would hold the layout around its
            // children.
            settings.IgnoreWhitespace = true;

            Task task = new Task();

            try
            {
                using (XmlReader xmlReader = XmlReader.Create(new StringReader(aml), settings))
                {
                    while (!xmlReader.EOF)
                    {
                        // ReadNode moves past the whole element, so only other nodes need a Read.
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            // The cast holds because the reader stands on an element. ReadNode
                            // only creates the node; it does not append it to m_Document.
                            ReadTopLevelElement((XmlElement)m_Document.ReadNode(xmlReader), task, coordinator);
                        }
                        else
                        {
                            // Non-element nodes at the top level, such as text between elements,
                            // are stepped over one at a time.
                            xmlReader.Read();
                        }
                    }
                }
            }
            catch (XmlException)
            {
                // Malformed markup, such as a missing end tag, ends the read here and the partly
                // filled task is dropped.
                return null;
            }
            catch (FormatException)
            {
                // Raised by bad base64 content, a bool that is neither true nor false, an unknown
                // type name, a non-numeric size, or a malformed SOURCE (UriFormatException derives
                // from FormatException).
                return null;
            }
            catch (OverflowException)
            {
                // Raised by a size outside the int range; for example XSIZE="99999999999" is above
                // 2147483647.
                return null;
            }

            return task;
        }

        public void Dispose()
        {
            m_Document = null;
        }

        /// <summary>
        /// Elements with any other name fall through the switch and add nothing.
        /// </summary>
        private static void ReadTopLevelElement(XmlElement element, Task task, PluginCoordinator coordinator)
        {
            switch (element.Name)
            {
                case "AMVARIABLE":
                    Variable variable = new Variable();
                    variable.Name = element.GetAttribute("NAME");
                    variable.Accessibility = element.GetAttribute("ACCESS");
                    // A variable without TYPE is a plain variable, and a missing size below reads
                    // as 0.
                    variable.Type = ReadType(element, "TYPE", AMVariableType.Variable);
                    variable.DefaultValue = element.GetAttribute("VALUE");
                    variable.XSize = ReadInt(element, "XSIZE");
                    variable.YSize = ReadInt(element, "YSIZE");
                    variable.ZSize = ReadInt(element, "ZSIZE");
                    variable.Description = element.GetAttribute("DESCRIPTION");
                    task.Variables.Add(variable);
                    break;
                case "AMATTACHMENT":
                    Attachment attachment = new Attachment();
                    attachment.Uid = element.GetAttribute("UID");
                    attachment.Name = element.GetAttribute("NAME");
                    // RelativeOrAbsolute accepts both a full path and a relative one.
                    attachment.SourceUri = new Uri(element.GetAttribute("SOURCE"), UriKind.RelativeOrAbsolute);
                    // The element text is base64. An empty element gives a zero-length array, so
                    // ContentSize is 0.
                    attachment.Content = Convert.FromBase64String(element.InnerText);
                    attachment.Description = element.GetAttribute("DESCRIPTION");
                    task.Attachments.Add(attachment);
                    break;
                case "AMFUNCTION":
                    task.Functions.Add(ReadFunction(element, coordinator));
                    break;
            }
        }

        private static Function ReadFunction(XmlElement element, PluginCoordinator coordinator)
        {
            Function function = new Function();
            function.Name = element.GetAttribute("NAME");
            function.Accessibility = element.GetAttribute("ACCESS");
            // A function without RETURNTYPE returns nothing.
            function.ReturnType = ReadType(element, "RETURNTYPE", AMVariableType.None);

            // One count runs through the whole function, nested steps included.
            int stepIndex = 0;

            // Parameters and steps are told apart by element name alone, so they may be
            // interleaved, and parameters take no step index.
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement childElement = child as XmlElement;

                if (childElement == null)
                {
                    continue;
                }

                if (childElement.Name == "AMPARAMETER")
                {
                    FunctionParameter parameter = new FunctionParameter();
                    parameter.Name = childElement.GetAttribute("NAME");
                    parameter.Type = ReadType(childElement, "TYPE", AMVariableType.Variable);
                    parameter.DefaultValue = childElement.GetAttribute("VALUE");
                    parameter.IsOptional = ReadBool(childElement, "OPTIONAL");
                    parameter.Description = childElement.GetAttribute("DESCRIPTION");
                    function.Parameters.Add(parameter);
                }
                else
                {
                    // stepIndex is passed by reference, so the next top-level step continues from
                    // where the nested steps left the count.
                    function.Steps.Add(ReadStep(childElement, coordinator, ref stepIndex));
                }
            }

            return function;
        }

        /// <summary>
        /// Reads one step and, for a block, its child steps. The step takes the next index before
        /// its children do, which is the depth-first order TaskCompare flattens a function to.
        /// </summary>
        private static IStep ReadStep(XmlElement element, PluginCoordinator coordinator, ref int stepIndex)
        {
            Step step = coordinator.CreateStep(element);
            step.VersionId = element.GetAttribute("ID");
            step.IsDisabled = ReadBool(element, "DISABLED");
            // Post-increment: the step takes the current value and its children start one higher.
            // In the test task's Main, the loop s5 gets 4 and its children get 5 and 6.
            step.StepIndex = stepIndex++;

            // A comment, region or end-region element with child elements does not become a block,
            // so those children are not read.
            IStepBlock block = step as IStepBlock;

            if (block != null)
            {
                foreach (XmlNode child in element.ChildNodes)
                {
                    if (child is XmlElement)
                    {
                        block.Steps.Add(ReadStep((XmlElement)child, coordinator, ref stepIndex));
                    }
                }
            }

            return step;
        }

        private static AMVariableType ReadType(XmlElement element, string name, AMVariableType missing)
        {
            string value = element.GetAttribute(name);
            AMVariableType type;

            // GetAttribute gives an empty string for a missing attribute, so missing and empty
            // both take the default.
            if (value.Length == 0)
            {
                return missing;
            }

            // Case is ignored, so RETURNTYPE="variable" reads as Variable.
            if (!Enum.TryParse(value, true, out type))
            {
                throw new FormatException(string.Format("Unknown {0} '{1}'.", name, value));
            }

            return type;
        }

        private static int ReadInt(XmlElement element, string name)
        {
            string value = element.GetAttribute(name);
            // The invariant culture keeps the parse independent of the machine's settings.
            return value.Length == 0 ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        private static bool ReadBool(XmlElement element, string name)
        {
            string value = element.GetAttribute(name);
            // The && skips the parse for an empty value, which reads as false. bool.Parse accepts
            // true or false in any case and throws FormatException on other text.
            return value.Length > 0 && bool.Parse(value);
        }

        /// <summary>
        /// Builds the element nodes read from the text; both revisions read by one reader share it.
        /// </summary>
        private XmlDocument m_Document = new XmlDocument();
    }
}
