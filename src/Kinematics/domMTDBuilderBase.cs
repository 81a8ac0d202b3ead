/*
 * Builds an MTD XML document by visiting a kinematics tree. domMTDBuilderBase provides a visitor
 * whose start methods return false and whose other methods do nothing. It also provides helpers
 * that format numbers invariantly, write point, vector and axis attributes, quote XPath literals
 * and make DMT names unique. domMTDBuilderExternal deep-copies the kinematics' own XML on
 * VisitKinematicsStart, then rewrites the matching elements as axes, attach points and geometry
 * are visited, passing each mesh's DMT bytes to the composer. The result is read from Document
 * afterwards.
 */
using Veltelio.Postprocessor.Dom.Fundamental;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Veltelio.Postprocessor.Dom.Kinematics
{
    public abstract class domMTDBuilderBase : IMTDBuilder
    {
        /// <summary>
        /// Folder put into rewritten FILE attributes; an empty value means the relative geometry/
        /// folder is used.
        /// </summary>
        protected string m_directory;

        protected IKinematicsDataComposer m_composer;
		/// <summary>
		/// Names handed out so far in the current run, without extension.
		/// </summary>
		protected List<string> m_dmtNames = new List<string>();

		/// <summary>
		/// Leaves the composer and the directory unset.
		/// </summary>
		protected domMTDBuilderBase()
        {
        }

        public domMTDBuilderBase(string a_directory, IKinematicsDataComposer a_composer)
        {
            m_composer = a_composer;
            m_directory = a_directory;
        }

        /// <summary>
        /// Strips the folder and extension, and on a clash appends the smallest free index:
        /// part.stl, then other/part.dmt, then part.obj give part.dmt, part0.dmt, part1.dmt.
        /// Matching is case-sensitive, and the name is reserved as soon as it is returned.
        /// </summary>
        protected string CorrectDmtName(string a_name)
        {
            string name = Path.GetFileNameWithoutExtension(a_name);
            if (m_dmtNames.Contains(name))
            {
                int index = 0;
                while (m_dmtNames.Contains(name + index.ToString()))
                    ++index;
                name = name + index.ToString();
            }
            m_dmtNames.Add(name);
            return name + ".dmt";
        }

        public XmlDocument Document { get; protected set; }

        #region helpers

        /// <summary>
        /// XPath 1.0 literals have no escape, so the quote the value lacks is used. With both quote
        /// kinds present, the value is split on single quotes into concat, so a'b"c becomes
        /// concat('a',"'",'b"c'). Null becomes an empty literal.
        /// </summary>
        protected static string XPathLiteral(string a_value)
        {
            if (a_value == null)
                return "''";
            if (!a_value.Contains("'"))
                return "'" + a_value + "'";
            if (!a_value.Contains("\""))
                return "\"" + a_value + "\"";
            return "concat('" + a_value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator whatever the machine's locale.
        /// </summary>
        protected string FormatAttribute(double a_value)
        {
            return a_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        protected string FormatAttribute(byte a_value)
        {
            return a_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        protected void SetPointAttributes(XmlElement a_node, IPoint3D a_point)
        {
            a_node.SetAttribute("X", FormatAttribute(a_point.X));
            a_node.SetAttribute("Y", FormatAttribute(a_point.Y));
            a_node.SetAttribute("Z", FormatAttribute(a_point.Z));
        }

        protected void SetVectorAttributes(XmlElement a_node, IPoint3D a_point)
        {
            a_node.SetAttribute("I", FormatAttribute(a_point.X));
            a_node.SetAttribute("J", FormatAttribute(a_point.Y));
            a_node.SetAttribute("K", FormatAttribute(a_point.Z));
        }

        protected void SetOrientationAttributes(XmlElement a_node, IPoint3D a_point)
        {
            a_node.SetAttribute("U", FormatAttribute(a_point.X));
            a_node.SetAttribute("V", FormatAttribute(a_point.Y));
            a_node.SetAttribute("W", FormatAttribute(a_point.Z));
        }

        protected void WriteAxisValues(XmlElement a_node, domAxisBase a_axis)
        {
            // Default values are removed rather than written, so the element only carries
            // attributes that differ from the defaults.
            if (a_axis.InitValue != domKinematics.DefaultInitValue)
            {
                a_node.SetAttribute("VALUE", FormatAttribute(a_axis.InitValue));
            }
            else
            {
                a_node.RemoveAttribute("VALUE");
            }

            if (!a_axis.IsUnlimited)
            {
                a_node.SetAttribute("MIN", FormatAttribute(a_axis.MinValue));
                a_node.SetAttribute("MAX", FormatAttribute(a_axis.MaxValue));
            }
            else
            {
                a_node.RemoveAttribute("MIN");
                a_node.RemoveAttribute("MAX");
            }

            // HOME is written when it differs from the init value, or refreshed if already
            // present. Unlike the other attributes, it is never removed.
            if (a_axis.Home != a_axis.InitValue || a_node.Attributes["HOME"] != null)
                a_node.SetAttribute("HOME", FormatAttribute(a_axis.Home));

            if (a_axis.Priority != domKinematics.DefaultPriority)
            {
                // Written as the enum member's name.
                a_node.SetAttribute("PRIORITY", Enum.GetName(typeof(eAxisPriority), a_axis.Priority));
            }
            else
            {
                a_node.RemoveAttribute("PRIORITY");
            }
        }

        #endregion

        #region IKinematicsVisitor implementation

        /// <summary>
        /// Every base start method returns false, declining to go deeper; subclasses opt in by
        /// overriding.
        /// </summary>
        public virtual bool VisitKinematicsStart(IKinematicsRO a_obj)
        {
            return false;
        }

        public virtual void VisitKinematicsEnd(IKinematicsRO a_obj)
        {
        }

        public virtual bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj)
        {
            return false;
        }

        public virtual void VisitStaticElementListEnd(IKinematicsElementArrayListRO a_obj)
        {
        }

        public virtual bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj)
        {
            return false;
        }

        public virtual void VisitGeometryElementListEnd(IKinematicsElementArrayListRO a_obj)
        {
        }

        public virtual void VisitGeometryElement(IGeometryElementRO a_obj)
        {
        }

        public virtual bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj)
        {
            return false;
        }

        public virtual void VisitAxisListEnd(IKinematicsElementArrayListRO a_obj)
        {
        }

        public virtual bool VisitAxisRotaryStart(IAxisRotaryRO a_obj)
        {
            return false;
        }

        public virtual void VisitAxisRotaryEnd(IAxisRotaryRO a_obj)
        {
        }

        public virtual bool VisitAxisLinearStart(IAxisRO a_obj)
        {
            return false;
        }

        public virtual void VisitAxisLinearEnd(IAxisRO a_obj)
        {
        }

        public virtual bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj)
        {
            return false;
        }

        public virtual void VisitKinematicChainHeadEnd(IKinematicChainHeadRO a_obj)
        {
        }

        public virtual bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj)
        {
            return false;
        }

        public virtual void VisitKinematicChainTableEnd(IKinematicChainTableRO a_obj)
        {
        }

        public virtual void VisitAttachPointHead(IAttachPointHeadRO a_obj)
        {
        }

        public virtual void VisitAttachPointTable(IAttachPointRO a_obj)
        {
        }
        #endregion
    }

	public class domMTDBuilderExternal : domMTDBuilderBase
	{
		private XmlNamespaceManager m_nsmgr;

		private domMTDBuilderExternal()
		{
		}

		public domMTDBuilderExternal(string a_directory, IKinematicsDataComposer a_composer) :
			base(a_directory, a_composer)
		{
		}

		public override bool VisitKinematicsStart(IKinematicsRO a_obj)
		{
			m_dmtNames.Clear();
			// a_obj must be a domKinematics. The deep copy leaves its own XmlDocument untouched.
			Document = (XmlDocument)(a_obj as domKinematics).XmlDocument.CloneNode(true);
			m_nsmgr = new XmlNamespaceManager(Document.NameTable);
			// Every query below uses the pm prefix; XPath matching goes by the namespace URI bound
			// here.
			m_nsmgr.AddNamespace("pm", "x-schema:PowermillMachineTool");
			return true;
		}

		public override void VisitKinematicsEnd(IKinematicsRO a_obj)
		{
			m_dmtNames.Clear();
		}

		public override bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj)
		{
			return true;
		}

		public override bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj)
		{
			return true;
		}

		public override void VisitGeometryElement(IGeometryElementRO a_obj)
		{
			// The prefix is stripped and slashes become backslashes, and translate() does the same
			// to each FILE attribute, so paths match whichever slash either side uses.
			string sFileName = a_obj.FileName.Replace("PMPost:", string.Empty).Replace("/", "\\");
			XmlElement path = Document.SelectSingleNode("pm:machine//pm:path[translate(@FILE, '/', '\\')=" + XPathLiteral(sFileName) + "]", m_nsmgr) as XmlElement;
			// The new name comes from the name with only the prefix stripped and is unique within
			// this run.
			sFileName = CorrectDmtName(a_obj.FileName.Replace("PMPost:", string.Empty));
			if (path != null)
			{
				if (string.IsNullOrEmpty(m_directory))
					path.SetAttribute("FILE", "geometry/" + sFileName);
				else 
					path.SetAttribute("FILE", Path.Combine(m_directory, sFileName));
			}
			
			if (a_obj.Surfaces != null)
			{
				// Save fills this memory stream, and the composer must copy or write out anything
				// it keeps before the stream is disposed.
				using (MemoryStream stream = new MemoryStream())
				{
					(a_obj as domGeometryElement).Save(stream);
					m_composer.SetDmt(sFileName, stream);
				}
			}
		}

		public override bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj)
		{
			return true;
		}

		public override bool VisitAxisRotaryStart(IAxisRotaryRO a_obj)
		{
			// An axis element whose control_info ADDRESS equals the axis name, with the child
			// elements used below, must exist in the document.
			XmlElement axis = Document.SelectSingleNode("pm:machine//pm:axis[pm:control_info/@ADDRESS=" + XPathLiteral(a_obj.Name) + "]", m_nsmgr) as XmlElement;
			axis = axis.SelectSingleNode("pm:control_info", m_nsmgr) as XmlElement;
			axis.SetAttribute("ADDRESS", a_obj.Name);
			WriteAxisValues(axis, a_obj as domAxisBase);
			// Origin and direction go on the simple_rotary sibling of control_info.
			axis = axis.ParentNode.SelectSingleNode("pm:simple_rotary", m_nsmgr) as XmlElement;
			SetPointAttributes(axis, a_obj.Origin);
			SetVectorAttributes(axis, a_obj.Direction);
			return true;
		}

		public override bool VisitAxisLinearStart(IAxisRO a_obj)
		{
			XmlElement axis = Document.SelectSingleNode("pm:machine//pm:axis[pm:control_info/@ADDRESS=" + XPathLiteral(a_obj.Name) + "]", m_nsmgr) as XmlElement;
			axis = axis.SelectSingleNode("pm:control_info", m_nsmgr) as XmlElement;
			axis.SetAttribute("ADDRESS", a_obj.Name);
			WriteAxisValues(axis, a_obj as domAxisBase);
			// Linear axes get only a direction, written on simple_linear.
			axis = axis.ParentNode.SelectSingleNode("pm:simple_linear", m_nsmgr) as XmlElement;
			SetVectorAttributes(axis, a_obj.Direction);
			return true;
		}

		public override bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj)
		{
			// Returning true lets the chain's contents be visited.
			return true;
		}

		public override bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj)
		{
			return true;
		}

		public override void VisitAttachPointHead(IAttachPointHeadRO a_obj)
		{
			// The head attach point gets origin, direction (I,J,K) and orientation (U,V,W); the
			// table attach point below gets only an origin.
			XmlElement node = Document.SelectSingleNode("pm:machine/pm:head_attach_point", m_nsmgr) as XmlElement;
			node.SetAttribute("PART", "head");
			SetPointAttributes(node, a_obj.Origin);
			SetVectorAttributes(node, a_obj.Direction);
			SetOrientationAttributes(node, a_obj.Orientation);
		}   

		public override void VisitAttachPointTable(IAttachPointRO a_obj)
		{
			XmlElement node = Document.SelectSingleNode("pm:machine/pm:table_attach_point", m_nsmgr) as XmlElement;
			node.SetAttribute("PART", "table");
			SetPointAttributes(node, a_obj.Origin);
		}
	}
}
