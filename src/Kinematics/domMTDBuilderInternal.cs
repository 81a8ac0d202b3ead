/*
 * Kinematics visitor that writes the model as a machine tool description XML document and hands
 * the geometry of each element to a composer. VisitKinematicsStart must come first, because it
 * creates Document from an empty template and points the insertion cursor m_lastParentNode at the
 * root. Each later callback appends elements under the cursor and moves it down or back up. End
 * callbacks undo what their Start callbacks entered. Because axis callbacks leave the cursor
 * inside the machine_part they created, the axes of a chain nest one inside another in visit
 * order. Each chain end then resets the cursor to the root.
 */
using System.IO;
using System.Xml;
using Veltelio.Postprocessor.Utilities;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Kinematics.Properties;
using System;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    public class domMTDBuilderInternal : domMTDBuilderBase {
        /// <summary>
        /// Current insertion parent. Every Start/End pair has to leave it where it found it, or the
        /// next sibling ends up at the wrong depth.
        /// </summary>
        private XmlElement m_lastParentNode = null;

        /// <summary>
        /// Only reachable from inside this class; outside code must pass a directory and a
        /// composer.
        /// </summary>
        private domMTDBuilderInternal() :
            base() {
        }
        public domMTDBuilderInternal(string a_directory, IKinematicsDataComposer a_composer) :
            base(a_directory, a_composer) {
        }
        /// <summary>
        /// A previous build is discarded: each visit starts from a fresh copy of the template, and
        /// the DMT name set is cleared.
        /// </summary>
        public override bool VisitKinematicsStart(IKinematicsRO a_obj) {
            Document = new XmlDocument();
            Document.LoadXml(Resources.EmptyMTD);
            m_lastParentNode = Document.DocumentElement;
            m_dmtNames.Clear();
            return true;
        }
        public override void VisitKinematicsEnd(IKinematicsRO a_obj) {
            m_dmtNames.Clear();
        }
        /// <summary>
        /// An empty list returns false before anything is appended. A non-empty list opens
        /// machine_part and then model_list, so the cursor moves two levels down.
        /// </summary>
        public override bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj) {
            if (a_obj.Count == 0) {
                return false;
            }
            m_lastParentNode = (XmlElement)m_lastParentNode.AppendChild(CreateNode("machine_part"));
            return VisitGeometryElementListStart(a_obj);
        }
        public override bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj) {
            if (a_obj.Count == 0) {
                return false;
            }
            m_lastParentNode = (XmlElement)m_lastParentNode.AppendChild(CreateNode("model_list"));
            return true;
        }
        /// <summary>
        /// Goes up two levels, matching the machine_part and model_list opened in
        /// VisitStaticElementListStart.
        /// </summary>
        public override void VisitStaticElementListEnd(IKinematicsElementArrayListRO a_obj) {
            m_lastParentNode = m_lastParentNode.ParentNode.ParentNode as XmlElement;
        }
        /// <summary>
        /// Goes up one level, closing the model_list opened in VisitGeometryElementListStart.
        /// </summary>
        public override void VisitGeometryElementListEnd(IKinematicsElementArrayListRO a_obj) {
            m_lastParentNode = m_lastParentNode.ParentNode as XmlElement;
        }
        /// <summary>
        /// Writes triangle_file &gt; path + rgb, then returns the cursor to the list it started in.
        /// </summary>
        public override void VisitGeometryElement(IGeometryElementRO a_obj) {
            // The prefix is removed before the name is corrected, so the FILE attribute and the
            // composer key use the same name.
            string sFileNameUpdated = CorrectDmtName(a_obj.FileName.Replace("PMPost:", string.Empty));
            XmlElement triangleFile = CreateNode("triangle_file");
            m_lastParentNode.AppendChild(triangleFile);
            m_lastParentNode = triangleFile;

            XmlElement path = CreateNode("path");
            m_lastParentNode.AppendChild(path);
            // With no directory, the FILE value is relative, for example "geometry/base.dmt".
            // Otherwise it is the directory joined with the corrected name.
            if (string.IsNullOrEmpty(m_directory)) {
                path.SetAttribute("FILE", "geometry/" + sFileNameUpdated);
            } else {
                path.SetAttribute("FILE", Path.Combine(m_directory, sFileNameUpdated));
            }
            
            XmlElement rgb = CreateNode("rgb");
            m_lastParentNode.AppendChild(rgb);

            rgb.SetAttribute("R", FormatAttribute(a_obj.Color.R));
            rgb.SetAttribute("G", FormatAttribute(a_obj.Color.G));
            rgb.SetAttribute("B", FormatAttribute(a_obj.Color.B));
            // Moves back up from triangle_file, so the next geometry element becomes its sibling.
            m_lastParentNode = m_lastParentNode.ParentNode as XmlElement;
            
            // Elements without surfaces still get their XML entry but send no data to the
            // composer. The cast means only domGeometryElement instances can be saved.
            if (null != a_obj.Surfaces) {
                using (MemoryStream stream = new MemoryStream()) {
                    (a_obj as domGeometryElement).Save(stream);
                    m_composer.SetDmt(sFileNameUpdated, stream);
                }
            }
        }
        public override bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj) {
            return true;
        }
        /// <summary>
        /// Builds machine_part &gt; axis &gt; control_info + simple_rotary, writing the axis origin
        /// and direction.
        /// </summary>
        public override bool VisitAxisRotaryStart(IAxisRotaryRO a_obj) {
            XmlElement machinePart = CreateNode("machine_part");
            m_lastParentNode.AppendChild(machinePart);
            m_lastParentNode = machinePart;

            XmlElement axis = CreateNode("axis");
            m_lastParentNode.AppendChild(axis);
            m_lastParentNode = axis;

            XmlElement controlInfo = CreateNode("control_info");
            controlInfo.SetAttribute("ADDRESS", a_obj.Name);
            WriteAxisValues(controlInfo, a_obj as domAxisBase);
            m_lastParentNode.AppendChild(controlInfo);

            XmlElement simpleRotary = CreateNode("simple_rotary");
            SetPointAttributes(simpleRotary, a_obj.Origin);
            SetVectorAttributes(simpleRotary, a_obj.Direction);
            m_lastParentNode.AppendChild(simpleRotary);

            // Moves up only from axis to machine_part, and no End callback is overridden here. The
            // next axis, or the head/table part, is therefore appended inside this machine_part.
            // Example: axes X then Y give machine_part(X) > machine_part(Y).
            m_lastParentNode = m_lastParentNode.ParentNode as XmlElement;
            return true;
        }
        /// <summary>
        /// Same nesting as the rotary case, but simple_linear carries only the direction vector.
        /// </summary>
        public override bool VisitAxisLinearStart(IAxisRO a_obj) {
            XmlElement machinePart = CreateNode("machine_part");
            m_lastParentNode.AppendChild(machinePart);
            m_lastParentNode = machinePart;

            XmlElement axis = CreateNode("axis");
            m_lastParentNode.AppendChild(axis);
            m_lastParentNode = axis;

            XmlElement controlInfo = CreateNode("control_info");
            controlInfo.SetAttribute("ADDRESS", a_obj.Name);
            WriteAxisValues(controlInfo, a_obj as domAxisBase);
            m_lastParentNode.AppendChild(controlInfo);

            XmlElement simpleLinear = CreateNode("simple_linear");
            SetVectorAttributes(simpleLinear, a_obj.Direction);
            m_lastParentNode.AppendChild(simpleLinear);

            m_lastParentNode = m_lastParentNode.ParentNode as XmlElement;
            return true;
        }
        public override bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj) {
            return true;
        }
        /// <summary>
        /// The named head part goes under the innermost axis part of the chain, so it moves with
        /// every axis. The cursor then returns to the root so the table chain starts a new branch.
        /// </summary>
        public override void VisitKinematicChainHeadEnd(IKinematicChainHeadRO a_obj) {
            XmlElement machinePart = CreateNode("machine_part");
            machinePart.SetAttribute("NAME", "head");
            m_lastParentNode.AppendChild(machinePart);
            m_lastParentNode = Document.DocumentElement;
        }
        public override bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj) {
            return true;
        }
        /// <summary>
        /// Same as the head end: the named table part sits under the innermost table axis, and the
        /// cursor is reset to the root.
        /// </summary>
        public override void VisitKinematicChainTableEnd(IKinematicChainTableRO a_obj) {
            XmlElement machinePart = CreateNode("machine_part");
            machinePart.SetAttribute("NAME", "table");
            m_lastParentNode.AppendChild(machinePart);
            m_lastParentNode = Document.DocumentElement;
        }
        public override void VisitAttachPointHead(IAttachPointHeadRO a_obj) {
            XmlElement headAttachPoint = CreateNode("head_attach_point");
            headAttachPoint.SetAttribute("PART", "head");
            SetPointAttributes(headAttachPoint, a_obj.Origin);
            SetVectorAttributes(headAttachPoint, a_obj.Direction);
            SetOrientationAttributes(headAttachPoint, a_obj.Orientation);
            // Inserted right after whatever the root's first child is at that moment. If the table
            // attach point was added first, the head attach point follows it.
            Document.DocumentElement.InsertAfter(headAttachPoint, Document.DocumentElement.FirstChild);
        }
        public override void VisitAttachPointTable(IAttachPointRO a_obj) {
            XmlElement tableAttachPoint = CreateNode("table_attach_point");
            tableAttachPoint.SetAttribute("PART", "table");
            SetPointAttributes(tableAttachPoint, a_obj.Origin);
            // Always becomes the root's first child, ahead of all existing content.
            Document.DocumentElement.PrependChild(tableAttachPoint);
        }
        /// <summary>
        /// Every element is created in the schema namespace that the data provider queries with its
        /// "pm" prefix.
        /// </summary>
        private XmlElement CreateNode(string a_sNodeName) {
            return Document.CreateElement(a_sNodeName, "x-schema:PowermillMachineTool");
        }
    }
}
