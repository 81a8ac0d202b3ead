/*
 * Root of the machine kinematics model: a list of static elements, a table chain, a head chain and
 * a list of geometry elements, plus the identity of the mtd source it came from. Instances come
 * from the static factories, which either parse an embedded XML resource or read an external file
 * through domKinematicsReader, then set MtdType so that MtdPath reports the source. Visitors enter
 * through Accept, which walks the static elements, then the table, then the head. AxisChain gives
 * the combined axis order used for name lookups. domKinematicsWriter turns the model back into
 * XML, both for MtdData and for geometry retrieval.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using System.Xml;

    using Veltelio.Postprocessor.CommonResources.Properties;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Veltelio.Postprocessor.Dom.Kinematics.Properties;
    using Veltelio.Postprocessor.Utilities;

    /// <summary>
    /// Implements Read/Write objects of the %domKinematics class
    /// </summary>
    public class domKinematics : domElement<object, IKinematicsVisitor>, IKinematicsRO, IAcceptor<IKinematicsWithAxesOrderVisitor>
    {
        private static Point3D m_defaultOrientation = new Point3D(1, 0, 0);

        private domStaticElementList m_staticElement = new domStaticElementList();

        private domKinematicChainHead m_head = new domKinematicChainHead();
        private domKinematicChainTable m_table = new domKinematicChainTable();
        private domGeometryElementList m_geometryElements = new domGeometryElementList();

        /// <summary>
        /// m_MtdPath only matters when MtdType is External; see MtdPath.
        /// </summary>
        private string m_MtdPath;
        private eMtdType m_MtdType;

        private bool m_BypassLinearAxisOvertravelChecks;

        public domKinematics()
        {
        }

        #region Properties
        /// <summary>
        /// Shared default axis values: domAxisBase uses DefaultInitValue, DefaultHome and
        /// DefaultPriority in its field initializers, and its MinValue and MaxValue getters return
        /// DefaultMinValue and DefaultMaxValue while an axis is unlimited.
        /// </summary>
        public static int DefaultInitValue
        {
            get
            {
                return 0;
            }
        }

        public static double DefaultMaxValue
        {
            get
            {
                return double.MaxValue;
            }
        }

        public static double DefaultMinValue
        {
            get
            {
                return double.MinValue;
            }
        }

        /// <summary>
        /// Integer bounds of -999999 and 999999, kept separate from the double.MinValue and
        /// double.MaxValue returned by DefaultMinValue and DefaultMaxValue.
        /// </summary>
        public static int OldDefaultMinValue
        {
            get
            {
                return -999999;
            }
        }

        public static int OldDefaultMaxValue
        {
            get
            {
                return 999999;
            }
        }

        public static double DefaultHome
        {
            get
            {
                return 0.0;
            }
        }

        public static eAxisPriority DefaultPriority
        {
            get
            {
                return eAxisPriority.AUTO;
            }
        }

        public static Point3D DefaultOrientation
        {
            get
            {
                return domKinematics.m_defaultOrientation;
            }
        }

        /// <summary>
        /// Only the head chain is checked, so rotary axes on the table do not make this true.
        /// </summary>
        public bool HasRotaryHeadAxes { get => Head.Axes.Any(o => o.Type == eAxisType.Rotary); }

        #endregion

        public XmlDocument XmlDocument { get; set; }

        public string MtdData
        {
            // Builds a fresh XML representation of the whole model with domKinematicsWriter on
            // every read and returns its inner XML text. The result therefore reflects the current
            // state, but each read costs a full serialization.
            get
            {
                var writer = new domKinematicsWriter();
                return writer.Write(this).InnerXml;
            }
        }

        [Comparable]
        public string MtdPath
        {
            get
            {
                // Only an External model reports the stored path. Any other type reports its enum
                // name with ".mtd" appended, so Mtd3Axis gives "Mtd3Axis.mtd", whatever was
                // assigned through the setter.
                return this.MtdType == eMtdType.External
                                           ? this.m_MtdPath
                                           : Enum.GetName(typeof(eMtdType), this.MtdType) + ".mtd";
            }

            set => this.m_MtdPath = value;
        }

        [Comparable]
        public eMtdType MtdType { get => this.m_MtdType; set => this.m_MtdType = value; }

        [Comparable]
        public bool BypassLinearAxisOvertravelChecks
        {
            get => this.m_BypassLinearAxisOvertravelChecks;
            set
            {
                this.m_BypassLinearAxisOvertravelChecks = value;
                // Notifies on every assignment and passes the model itself rather than the new
                // flag; Clone assigns this on the copy and so raises the notification there too.
                this.Notify(this.CreateNotification(eAction.Action_SettingMachineExtentsCheck, this));
            }
        }

        /// <summary>
        /// Used to search for an axis by name in both axis lists.
        /// </summary>
        /// <returns>Null if not found.</returns>
        public domAxisBase GetAxisByName(string a_name)
        {
            // Searches in AxisChain order, table axes from last to first and then head axes from
            // first to last, and returns the first match; a name used in both chains therefore
            // resolves to the table axis.
            foreach (domAxisBase axis in this.AxisChain)
            {
                if (axis.Name.Equals(a_name))
                {
                    return axis;
                }
            }

            return null;
        }

        /// <summary>
        /// Used to search for an axis by name in both axis lists.
        /// </summary>
        /// <returns>Null if not found or is not linear.</returns>
        public domAxisLinear GetLinearAxisByName(string a_name)
        {
            return this.GetAxisByName(a_name) as domAxisLinear;
        }

        /// <summary>
        /// Used to search for an axis by name in both axis lists.
        /// </summary>
        /// <returns>Null if not found or is not rotary.</returns>
        public domAxisRotary GetRotaryAxisByName(string a_name)
        {
            return this.GetAxisByName(a_name) as domAxisRotary;
        }

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        [Comparable]
        public domStaticElementList StaticElements
        {
            get
            {
                return this.m_staticElement;
            }

            set
            {
                // As with Head and Table, the incoming list is re-parented to this model before it
                // is stored.
                value.Parent = this;
                this.m_staticElement = value;
            }
        }

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        [Comparable]
        public domKinematicChainHead Head
        {
            get
            {
                return this.m_head;
            }
            set
            {
                value.Parent = this;
                this.m_head = value;
            }
        }

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        IKinematicChainHeadRO IKinematicsRO.Head
        {
            get
            {
                return this.m_head;
            }
        }

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        [Comparable]
        public domKinematicChainTable Table
        {
            get
            {
                return this.m_table;
            }
            set
            {
                value.Parent = this;
                this.m_table = value;
            }
        }

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        IKinematicChainTableRO IKinematicsRO.Table
        {
            get
            {
                return this.m_table;
            }
        }

        public IEnumerable<IAxis> AxisChain
        {
            get
            {
                // Table axes are yielded from the last index down, then head axes in stored order.
                // Example: a table of [A, C] and a head of [X, Y, Z] yield C, A, X, Y, Z. The
                // sequence is lazy, so it reads the lists as they stand when enumerated.
                for (int i = this.Table.Axes.Count - 1; i >= 0; --i)
                {
                    yield return this.Table.Axes[i];
                }

                for (int i = 0; i < this.Head.Axes.Count; ++i)
                {
                    yield return this.Head.Axes[i];
                }
            }
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            if (a_visitor.VisitKinematicsStart(this))
            {
                // The walk runs static elements, then the table chain, then the head chain; a
                // false return from VisitKinematicsStart skips all of them and VisitKinematicsEnd.
                this.StaticElements.Accept(a_visitor);

                this.Table.Accept(a_visitor);
                this.Head.Accept(a_visitor);

                a_visitor.VisitKinematicsEnd(this);
            }
        }

        public void Accept(IKinematicsWithAxesOrderVisitor a_visitor)
        {
            if (a_visitor.VisitKinematicsStart(this))
            {
                this.StaticElements.Accept(a_visitor);

                // Here the call binds to the table chain's overload for
                // IKinematicsWithAxesOrderVisitor, so the table axes are reported from last to
                // first; the rest of the walk matches the other Accept.
                this.Table.Accept(a_visitor);
                this.Head.Accept(a_visitor);

                a_visitor.VisitKinematicsEnd(this);
            }
        }

        public override eContext Context
        {
            get
            {
                return eContext.Context_dom_kinematics;
            }
        }

        public override object Clone()
        {
            // The static elements and both chains are cloned and assigned through the setters, so
            // they are re-parented to the copy; the bypass flag is copied explicitly.
            domKinematics kinematics = base.Clone<domKinematics>();
            kinematics.StaticElements = this.StaticElements.Clone() as domStaticElementList;
            kinematics.Head = this.Head.Clone() as domKinematicChainHead;
            kinematics.Table = this.Table.Clone() as domKinematicChainTable;
            kinematics.BypassLinearAxisOvertravelChecks = this.BypassLinearAxisOvertravelChecks;
            return kinematics;
        }

        public static domKinematics CreateDefault()
        {
            // The default model is the embedded 3-axis definition, not the empty Free model.
            return Create3Axis();
        }

        /// <summary>
        /// Creates data for 3-axis machine without loading mtd-file.
        /// </summary>
        public static domKinematics Create3Axis()
        {
            // Each standard factory parses its embedded XML resource into a new XmlDocument and
            // reads it with a reader that has no notification manager; only this 3-axis factory
            // passes true as the reader's second argument.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._3_axis);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, true);
            // Setting MtdType afterwards makes MtdPath report "Mtd3Axis.mtd" for this model.
            kinematics.MtdType = eMtdType.Mtd3Axis;

            return kinematics;
        }

        /// <summary>
        /// Creates data for 4-axis machine (XYZA, A axis on table) without loading mtd-file.
        /// </summary>
        public static domKinematics Create4AxisTable()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._4_axis_table);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, false);
            kinematics.MtdType = eMtdType.Mtd4AxisTable;

            return kinematics;
        }

        /// <summary>
        /// Creates data for 4-axis machine (XYZA, A axis on head) without loading mtd-file.
        /// </summary>
        public static domKinematics Create4AxisHead()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._4_axis_head);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, false);
            kinematics.MtdType = eMtdType.Mtd4AxisHead;

            return kinematics;
        }

        /// <summary>
        /// Creates data for 5-axis machine (XYZAB, both are rotational axes on head) without loading mtd-file.
        /// </summary>
        public static domKinematics Create5AxisHeadHead()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._5_axis_head_head);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, false);
            kinematics.MtdType = eMtdType.Mtd5AxisHeadHead;

            return kinematics;
        }

        /// <summary>
        /// Creates data for 5-axis machine (ABXYZ) without loading mtd-file.
        /// </summary>
        public static domKinematics Create5AxisTableHead()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._5_axis_table_head);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, false);
            kinematics.MtdType = eMtdType.Mtd5AxisTableHead;

            return kinematics;
        }

        /// <summary>
        /// Creates data for 5-axis machine (XYZAC) without loading mtd-file.
        /// </summary>
        public static domKinematics Create5AxisTableTable()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources._5_axis_table_table);

            domKinematics kinematics = new domKinematicsReader(null).Read(doc, false);
            kinematics.MtdType = eMtdType.Mtd5AxisTableTable;

            return kinematics;
        }

        /// <summary>
        /// Creates data of kinematics free from constraints on axes
        /// </summary>
        public static domKinematics CreateFreeKinematics()
        {
            // No reader is involved: the static element list, both chains and the geometry list
            // are the empty ones from the field initializers.
            domKinematics kinematics = new domKinematics();
            kinematics.MtdType = eMtdType.Free;

            return kinematics;
        }

        /// <summary>
        /// Loads data from embedded resources.
        /// </summary>
        /// <param name="a_type"> Type of standard mtd-file </param>
        public static domKinematics CreateDefaultKinematics(eMtdType a_type)
        {
            // Maps each standard type to its factory; Free returns an empty model.
            switch (a_type)
            {
                case eMtdType.Mtd3Axis:
                    return Create3Axis();

                case eMtdType.Mtd4AxisHead:
                    return Create4AxisHead();

                case eMtdType.Mtd4AxisTable:
                    return Create4AxisTable();

                case eMtdType.Mtd5AxisHeadHead:
                    return Create5AxisHeadHead();

                case eMtdType.Mtd5AxisTableHead:
                    return Create5AxisTableHead();

                case eMtdType.Mtd5AxisTableTable:
                    return Create5AxisTableTable();

                case eMtdType.Free:
                    return CreateFreeKinematics();

                // eMtdType.External and any unlisted value throw InvalidEnumArgumentException; an
                // external model needs CreateExternalKinematics and a path.
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Loads data from an external mtd-file.
        /// </summary>
        /// <param name="a_sPath"> Path of the mtd-file </param>
        public static domKinematics CreateExternalKinematics(domNotificationManager a_notificationManager, string a_sPath)
        {
            domKinematics kinematics = new domKinematicsReader(a_notificationManager).ReadFile(a_sPath);
            // MtdType is set to External so that the MtdPath getter returns the path stored on the
            // next line.
            kinematics.MtdType = eMtdType.External;
            kinematics.MtdPath = a_sPath;

            return kinematics;
        }

        public void Save(string a_fileName)
        {
            // Serializes through the same writer as MtdData, but to the named file.
            domKinematicsWriter writer = new domKinematicsWriter();
            writer.Write(this, a_fileName);
        }

        public object GetGeometryElement(string a_sPath)
        {
            // Strips a leading "geometry/", so both "geometry/part1" and "part1" look up "part1".
            string sFileName = a_sPath.StartsWith("geometry/") ? a_sPath.Substring("geometry/".Length) : a_sPath;

            // First looks among this model's own geometry elements for an exact FileName match.
            var geometry = this.m_geometryElements.Find(s => s.FileName == sFileName);

            MemoryStream stream = new MemoryStream();
            if (geometry != null)
            {
                geometry.Save(stream);
            }
            else
            {
                // not a whole file name: the DMT name that MtdData gives the element
                var composer = new domKinematicsDataComposerMemory();
                new domKinematicsWriter().Write(this, composer);
                // On success, the stream from the composer's Dmts dictionary replaces the empty
                // one created above; an unknown name ends in FileNotFoundException.
                if (!composer.Dmts.TryGetValue(sFileName, out stream))
                {
                    throw new FileNotFoundException(string.Format("Geometry element ({0}) not found", sFileName));
                }
            }

            // Rewinds whichever stream was chosen, so that reading through the wrapper starts at
            // the first byte.
            stream.Seek(0, SeekOrigin.Begin);

            return new uStreamWrapperForIStream(stream, true, false);
        }

        /// <summary>
        /// This list is what GetGeometryElement searches first by FileName.
        /// </summary>
        public domGeometryElementList GeometryElements
        {
            get
            {
                return this.m_geometryElements;
            }

            set
            {
                this.m_geometryElements = value;
            }
        }

        public bool IsAppropriateForStandardSolver()
        {
            // Runs a domKinematicsChecker over the whole model through Accept and returns the flag
            // it holds afterwards.
            var visitor = new domKinematicsChecker();
            this.Accept(visitor);

            return visitor.isKinematicsAppropriateForStandardSolver;
        }
    }
}
