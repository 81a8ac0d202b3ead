/*
 * Builds a domKinematics model from a machine-tool XML description and the geometry streams a data
 * provider supplies. Read walks the document in a fixed order: static machine parts first, then
 * the table chain, then the head chain. Each chain is assembled by climbing from the part named
 * table or head up through its machine_part ancestors. A shared set of loaded paths keeps each
 * geometry file to one load per Read, and geometry on parts without an axis passes to the next
 * axis up or, failing that, to the static elements. Per-call state lives in fields, so calls on
 * one instance must not overlap.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

/// <summary>
/// Class, that reads machine kimenatics.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
[ComDefaultInterface(typeof(IKinematicsReader))]
[Guid("8774DA81-A699-43BD-AFC2-CAA8330F8CEB")]
public class domKinematicsReader : IKinematicsReader {
   #region Constructors

   /// <summary>
   /// Leaves m_notifier null, so models read through this instance get a null Parent.
   /// </summary>
   public domKinematicsReader() {
   }


   /// <summary>
   /// The notifier becomes the Parent of every domKinematics this instance returns.
   /// </summary>
   public domKinematicsReader(INotifier a_notifier) {
      m_notifier = a_notifier;
   }

   #endregion

   #region domKinematicsReader Members

   /// <summary>
   /// A null document gives null instead of an exception; otherwise the document is wrapped in a
   /// domKinematicsDataProvider and handed to the provider overload.
   /// </summary>
   public domKinematics Read(System.Xml.XmlDocument a_xmlDocument, bool a_isTemplate) {
      if (a_xmlDocument == null) {
         return null;
      }

      return Read(new domKinematicsDataProvider(a_xmlDocument), a_isTemplate);
   }


   /// <summary>
   /// All per-call fields are reset here, so one instance can read several machines one after
   /// another, but not two at once.
   /// </summary>
   public domKinematics Read(IKinematicsDataProvider a_dataProvider, bool a_isTemplate) {
      m_loadedShapes.Clear();
      m_geometryElements = new domGeometryElementList();
      System.Xml.XmlDocument xmlDocument = a_dataProvider.GetMtd();

      // In template mode no geometry is loaded, because ReadStaticElements and the geometry-list
      // reader return early; axes, limits and attach points are still read.
      m_loadingTemplate = a_isTemplate;

      // Every XPath query below uses the pm prefix, so it only matches elements in this namespace,
      // which is why ReadText adds the namespace to plain text.
      m_nsmgr = new System.Xml.XmlNamespaceManager(xmlDocument.NameTable);
      m_nsmgr.AddNamespace("pm", "x-schema:PowermillMachineTool");

      domKinematics dom = new domKinematics();

      // The source XML is kept on the model only for non-template reads.
      if (!a_isTemplate) {
         dom.XmlDocument = xmlDocument;
      }

      System.Xml.XmlNode root = xmlDocument.DocumentElement;
      //
      // Parsing elements
      //
      m_staticElementList = dom.StaticElements;
      // Static parts are read before either chain, so their paths are already in m_loadedShapes
      // and are not loaded a second time for an axis.
      foreach (System.Xml.XmlNode childNode in root.ChildNodes) {
         ReadStaticElements(childNode, a_dataProvider);
      }

      // Table is read before head. Both chains may move geometry that no axis took into
      // m_staticElementList, which is the same list as dom.StaticElements.
      dom.Table = ReadTableAxes(root, a_dataProvider);
      dom.Head  = ReadHeadAxes(root, a_dataProvider);

      // The flat list of every element loaded in this call moves to the model, and the field is
      // dropped so the next Read builds a fresh one.
      dom.GeometryElements = m_geometryElements;
      m_geometryElements   = null;
      dom.Parent           = m_notifier;
      return dom;
   }


   public domKinematics ReadFile(string a_path) {
      return Read(new domKinematicsDataProvider(a_path), false);
   }

   #region Private Methods

   /// <summary>
   /// A missing X, Y or Z counts as 0, so an empty node gives the origin.
   /// </summary>
   private Point3D ParsePoint(System.Xml.XmlNode a_node) {
      double x = GetAttributeFloat(a_node, "X", 0.0);
      double y = GetAttributeFloat(a_node, "Y", 0.0);
      double z = GetAttributeFloat(a_node, "Z", 0.0);
      return new Point3D(x, y, z);
   }


   private Point3D ParseVector(System.Xml.XmlNode a_node) {
      double i = GetAttributeFloat(a_node, "I", 0.0);
      double j = GetAttributeFloat(a_node, "J", 0.0);
      double k = GetAttributeFloat(a_node, "K", 1.0);
      return new Point3D(i, j, k);
   }


   /// <summary>
   /// An explicit orientation is used as soon as any one of U, V or W is present, with the missing
   /// ones defaulting to 1, 0 and 0; otherwise the orientation is derived from the direction.
   /// </summary>
   private Point3D ParseOrientation(System.Xml.XmlNode a_node, Point3D a_direction) {
      if (a_node.Attributes["U"] != null || a_node.Attributes["V"] != null || a_node.Attributes["W"] != null) {
         double u = GetAttributeFloat(a_node, "U", 1.0);
         double v = GetAttributeFloat(a_node, "V", 0.0);
         double w = GetAttributeFloat(a_node, "W", 0.0);
         return new Point3D(u, v, w);
      }

      // X (1,0,0) is the reference orientation, and it is returned unchanged when the direction is
      // parallel to Z, as the default direction (0,0,1) is.
      var normal  = new Point3D(0.0, 0.0, 1.0);
      var zero    = new Point3D(1.0, 0.0, 0.0);
      var rotated = zero;
      if (!a_direction.IsParallel(normal)) {
         var angle = a_direction.AngleRad(normal);
         //Инструмент может быть развернут в любом направлении -> любая нормаль к оси
         //is ok. Актуально для задач наклонения, выбираем ось OX.
         var axis = (Point3D)normal.VectorMul(a_direction);
         // X is rotated by the angle between Z and the direction, about the axis given by
         // normal.VectorMul(direction).
         rotated = (Point3D)zero.RotateAboutAxis(axis, angle);
         // Components below 1e-12 are set to exactly 0, so rounding noise from the rotation does
         // not leave tiny nonzero values.
         if (Math.Abs(rotated.X) < 1e-012) {
            rotated.X = 0;
         }

         if (Math.Abs(rotated.Y) < 1e-012) {
            rotated.Y = 0;
         }

         if (Math.Abs(rotated.Z) < 1e-012) {
            rotated.Z = 0;
         }
      }

      return rotated;
   }


   /// <summary>
   /// R, G and B attributes must be present and are parsed as invariant integers; Color.FromArgb
   /// throws for values outside 0 to 255, and alpha is always 255.
   /// </summary>
   private Color ParseColor(System.Xml.XmlNode a_node) {
      return Color.FromArgb(Convert.ToInt32(a_node.Attributes["R"].Value, System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToInt32(a_node.Attributes["G"].Value, System.Globalization.CultureInfo.InvariantCulture),
                            Convert.ToInt32(a_node.Attributes["B"].Value, System.Globalization.CultureInfo.InvariantCulture));
   }


   /// <summary>
   /// For example "12,5" becomes "12.5" and parses to 12.5 under any current culture.
   /// </summary>
   private double ParseFloat(string a_value) { //in case different cultures use different delimiter.
      return Convert.ToDouble(a_value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
   }


   /// <summary>
   /// The default is returned only when the attribute is absent; a value that is present but cannot
   /// be parsed throws from ParseFloat.
   /// </summary>
   private double GetAttributeFloat(System.Xml.XmlNode a_node, string a_name, double a_default) {
      if (a_node.Attributes[a_name] == null) {
         return a_default;
      }

      return ParseFloat(a_node.Attributes[a_name].Value);
   }


   /// <summary>
   /// A NAME of head or table decides the type directly. Otherwise the part is Head or Table when
   /// only that name occurs among its descendants, and Static when neither or both occur, so the
   /// common ancestor of both chains counts as static. Null and nodes other than machine_part give
   /// None.
   /// </summary>
   private eMachinePartType DefineMachinePartType(System.Xml.XmlNode a_node) {
      if (a_node == null) {
         return eMachinePartType.None;
      }

      if (!a_node.Name.Equals("machine_part")) {
         return eMachinePartType.None;
      }

      if (a_node.Attributes["NAME"] != null) {
         if (a_node.Attributes["NAME"].Value.Equals("head")) {
            return eMachinePartType.Head;
         }

         if (a_node.Attributes["NAME"].Value.Equals("table")) {
            return eMachinePartType.Table;
         }
      }

      if (a_node.SelectSingleNode("descendant::pm:machine_part[@NAME = 'head']", m_nsmgr) ==
          null) {
         if (a_node.SelectSingleNode("descendant::pm:machine_part[@NAME = 'table']", m_nsmgr) == null) {
            return eMachinePartType.Static;
         }

         return eMachinePartType.Table;
      }

      if (a_node.SelectSingleNode("descendant::pm:machine_part[@NAME = 'table']", m_nsmgr) == null) {
         return eMachinePartType.Head;
      }

      return eMachinePartType.Static;
   }


   /// <summary>
   /// The axis kind comes from the child element under an axis node, with linear checked first.
   /// Null or a node other than axis gives None, and an axis with neither child throws, which ends
   /// the whole Read.
   /// </summary>
   private eAxisType DefineAxisType(System.Xml.XmlNode a_node) {
      if (a_node == null) {
         return eAxisType.None;
      }

      if (a_node.Name != "axis") {
         return eAxisType.None;
      }

      if (a_node.SelectSingleNode("child::pm:simple_linear", m_nsmgr) != null) {
         return eAxisType.Linear;
      }

      if (a_node.SelectSingleNode("child::pm:simple_rotary", m_nsmgr) != null) {
         return eAxisType.Rotary;
      }

      throw new Exception();
   }


   /// <summary>
   /// A missing head_attach_point node leaves the defaults of a new domAttachPointHead. The
   /// orientation is parsed after the direction because it may be derived from it.
   /// </summary>
   private domAttachPointHead ReadHeadAttachPoint(System.Xml.XmlNode a_node) {
      var attachPoint = new domAttachPointHead();

      if (a_node != null) {
         attachPoint.Origin    = ParsePoint(a_node);
         attachPoint.Direction = ParseVector(a_node);
         attachPoint.Orientation = ParseOrientation(a_node, attachPoint.Direction);
      }

      return attachPoint;
   }


   /// <summary>
   /// The table attach point carries only an origin.
   /// </summary>
   private domAttachPointTable ReadTableAttachPoint(System.Xml.XmlNode a_node) {
      var attachPoint = new domAttachPointTable();

      if (a_node != null) {
         attachPoint.Origin = ParsePoint(a_node);
      }

      return attachPoint;
   }


   /// <summary>
   /// Recursion only continues through nodes classified Static, so the descent stops at any part
   /// leading to the head or table; geometry of those parts is read with the axes instead.
   /// </summary>
   private void ReadStaticElements(System.Xml.XmlNode a_node, IKinematicsDataProvider a_dataProvider) {
      if (DefineMachinePartType(a_node) != eMachinePartType.Static) {
         return;
      }

      if (m_loadingTemplate) {
         return;
      }

      // Both triangle_file and dmt_file entries under model_list are taken, in document order.
      var list = a_node.SelectNodes("child::pm:model_list/pm:triangle_file | child::pm:model_list/pm:dmt_file", m_nsmgr);
      if (list == null) {
         return;
      }

      foreach (System.Xml.XmlNode node in list) {
         var path = node.SelectSingleNode("child::pm:path", m_nsmgr).Attributes["FILE"].Value.Replace('\\', '/');
         // ReadGeometryElement can still return null for a path already loaded, which is why the
         // null check below is needed.
         if (!m_loadedShapes.Contains(path)) {
            var element = ReadGeometryElement(node, a_dataProvider);
            if (element != null) {
               // Each new static element goes both into the model's static list and into the flat
               // list of all geometry.
               m_staticElementList.Add(element);
               m_geometryElements.Add(element);
            }
         }
      }

      foreach (System.Xml.XmlNode childNode in a_node.ChildNodes) {
         ReadStaticElements(childNode, a_dataProvider);
      }
   }


   /// <summary>
   /// a_list is filled only when the part is classified as a_machinePartType. A part directly under
   /// the machine root gives only its own model_list; a deeper part gives the model lists of every
   /// child of its parent, that is itself and its siblings, with paths already loaded skipped.
   /// </summary>
   private void ReadGeometryElementList(System.Xml.XmlNode a_node, IKinematicsDataProvider a_dataProvider, domGeometryElementList a_list, eMachinePartType a_machinePartType) {
      if (m_loadingTemplate) {
         return;
      }

      if (a_node == null) {
         return;
      }

      if (DefineMachinePartType(a_node) != a_machinePartType) {
         return;
      }

      if (a_node.ParentNode.Name.Equals("machine")) {
         ReadGeometryElementList(a_node.SelectNodes("child::pm:model_list/pm:triangle_file | child::pm:model_list/pm:dmt_file", m_nsmgr), a_dataProvider, a_list);
      } else {
         foreach (System.Xml.XmlNode childNode in a_node.ParentNode.ChildNodes) {
            ReadGeometryElementList(childNode.SelectNodes("child::pm:model_list/pm:triangle_file | child::pm:model_list/pm:dmt_file", m_nsmgr), a_dataProvider, a_list);
         }
      }

      // The whole of a_list is appended, not just the entries this call added.
      m_geometryElements.AddRange(a_list);
   }


   /// <summary>
   /// A null node list adds nothing, and entries that ReadGeometryElement rejects as already loaded
   /// are skipped.
   /// </summary>
   private void ReadGeometryElementList(System.Xml.XmlNodeList a_nodes, IKinematicsDataProvider a_dataProvider, domGeometryElementList a_list) {
      if (a_nodes == null) {
         return;
      }

      foreach (System.Xml.XmlNode node in a_nodes) {
         domGeometryElement element = ReadGeometryElement(node, a_dataProvider);
         if (element != null) {
            a_list.Add(element);
         }
      }
   }


   /// <summary>
   /// The FILE path is changed to forward slashes and a leading geometry/ is dropped, so
   /// geometry\head.dmt becomes head.dmt. That key is used both for the loaded-path check and for
   /// the DmtEntries lookup.
   /// </summary>
   private domGeometryElement ReadGeometryElement(System.Xml.XmlNode a_node, IKinematicsDataProvider a_dataProvider) {
      System.Xml.XmlNode pathNode  = a_node.SelectSingleNode("child::pm:path", m_nsmgr);
      System.Xml.XmlNode colorNode = a_node.SelectSingleNode("child::pm:rgb",  m_nsmgr);

      var path = pathNode.Attributes["FILE"].Value.Replace('\\', '/');
      if (path.StartsWith("geometry/")) {
         path = path.Substring(9);
      }

      // Null means this path was already turned into an element during this Read.
      if (m_loadedShapes.Contains(path)) {
         return null;
      }

      var element = new domGeometryElement(path, ParseColor(colorNode));
      // Surfaces are loaded only when the provider has an entry for the normalized path; otherwise
      // the element keeps only its path and color.
      if (a_dataProvider.DmtEntries.ContainsKey(path)) {
         // Reading Value opens the deferred stream, and the using block disposes it once the
         // surfaces are read.
         using (var unzippedStream = a_dataProvider.DmtEntries[path].Value) {
            try {
               //surface data will be loaded to DOM corresponding to DMT xml contents
               element.Surfaces = new domSurfaceReader().Read(unzippedStream);
            } catch (uExceptionLocalised ex) {
               // Localised reader errors are rethrown with the file path attached, so the failing
               // geometry file can be identified.
               throw new uException(ex.Message, path);
            }
         }
      }

      // The path is recorded even without surface data, so within one Read the same file never
      // becomes two elements.
      m_loadedShapes.Add(path);

      return element;
   }


   /// <summary>
   /// control_info supplies the address and limits and simple_linear supplies the direction;
   /// geometry held over from axis-less parts below is then moved onto this axis.
   /// </summary>
   private domAxisLinear ReadAxisLinear(System.Xml.XmlNode a_node, eMachinePartType a_machinePartType, IKinematicsDataProvider a_dataProvider, domGeometryElementList a_notAttachedGeometry) {
      var controlInfo = a_node.SelectSingleNode("child::pm:axis/pm:control_info", m_nsmgr);
      var axis        = new domAxisLinear(controlInfo.Attributes["ADDRESS"].Value);
      ReadAxisValue(controlInfo, axis);
      var simpleMoving = a_node.SelectSingleNode("child::pm:axis/pm:simple_linear", m_nsmgr);
      axis.Direction       = ParseVector(simpleMoving);
      axis.MachinePartType = a_machinePartType;
      ReadGeometryElementList(a_node, a_dataProvider, axis.GeometryElements, a_machinePartType);
      CheckNotAttachedGeometry(a_notAttachedGeometry, axis.GeometryElements);
      return axis;
   }


   /// <summary>
   /// Works like the linear case, but simple_rotary also gives the rotation origin.
   /// </summary>
   private domAxisRotary ReadAxisRotary(System.Xml.XmlNode a_node, eMachinePartType a_machinePartType, IKinematicsDataProvider a_dataProvider, domGeometryElementList a_notAttachedGeometry) {
      var controlInfo = a_node.SelectSingleNode("child::pm:axis/pm:control_info", m_nsmgr);
      var axis        = new domAxisRotary(controlInfo.Attributes["ADDRESS"].Value);
      ReadAxisValue(controlInfo, axis);
      var simpleRotate = a_node.SelectSingleNode("child::pm:axis/pm:simple_rotary", m_nsmgr);
      axis.Origin          = ParsePoint(simpleRotate);
      axis.Direction       = ParseVector(simpleRotate);
      axis.MachinePartType = a_machinePartType;
      ReadGeometryElementList(a_node, a_dataProvider, axis.GeometryElements, a_machinePartType);
      CheckNotAttachedGeometry(a_notAttachedGeometry, axis.GeometryElements);
      return axis;
   }


   /// <summary>
   /// Reads limits, start value, home and priority from a control_info node into a_axis, and
   /// returns that same instance.
   /// </summary>
   private domAxisBase ReadAxisValue(System.Xml.XmlNode a_node, domAxisBase a_axis) {
      var hasMin = false;
      var hasMax = false;

      if (a_node.Attributes["MIN"] != null) {
         hasMin           = true;
         a_axis.MinValue = ParseFloat(a_node.Attributes["MIN"].Value);
      }

      if (a_node.Attributes["MAX"] != null) {
         hasMax           = true;
         a_axis.MaxValue = ParseFloat(a_node.Attributes["MAX"].Value);
      }

      // With neither bound the axis is unlimited and keeps its current min and max. With one bound
      // the other gets the old default, so MIN=-90 alone gives MaxValue =
      // domKinematics.OldDefaultMaxValue with IsUnlimited false.
      a_axis.IsUnlimited = !hasMin && !hasMax;
      if (!hasMax && hasMin || !hasMin && hasMax) { //if only one bound entered -> add the Infinite value for the other bound
         //min not entered
         if (!hasMin) {
            a_axis.MinValue = domKinematics.OldDefaultMinValue;
         }

         //max not entered
         if (!hasMax) {
            a_axis.MaxValue = domKinematics.OldDefaultMaxValue;
         }
      }

      // VALUE must be read before HOME, because a missing HOME falls back to InitValue, which is
      // the axis's own value when VALUE is absent too.
      if (a_node.Attributes["VALUE"] != null) {
         a_axis.InitValue = ParseFloat(a_node.Attributes["VALUE"].Value);
      }

      if (a_node.Attributes["HOME"] != null) {
         a_axis.Home = ParseFloat(a_node.Attributes["HOME"].Value);
      } else {
         a_axis.Home = a_axis.InitValue;
      }

      // Without a PRIORITY attribute the axis keeps the priority it already has.
      if (a_node.Attributes["PRIORITY"] != null) {
         a_axis.Priority = uEnum<eAxisPriority>.Parse(a_node.Attributes["PRIORITY"].Value, true);
      }

      return a_axis;
   }


   /// <summary>
   /// The walk climbs from a_node through ParentNode while the node is a machine_part, inserting
   /// each axis at index 0. The list therefore runs from the part nearest the machine root down to
   /// a_node: table part T inside Y inside X gives X, Y, T. A null a_node gives an empty list.
   /// </summary>
   private domAxisList ReadAxisList(System.Xml.XmlNode a_node, eMachinePartType a_machinePartType, IKinematicsDataProvider a_dataProvider, domGeometryElementList a_notAttachedGeometry) {
      var axisList = new domAxisList();

      for (var xmlAxis = a_node; xmlAxis != null && xmlAxis.Name.Equals("machine_part"); xmlAxis = xmlAxis.ParentNode) {
         var axisNode = xmlAxis.SelectSingleNode("child::pm:axis", m_nsmgr);
         var axisType = DefineAxisType(axisNode);
         switch (axisType) {
         case eAxisType.Linear:
            axisList.Insert(0, ReadAxisLinear(xmlAxis, a_machinePartType, a_dataProvider, a_notAttachedGeometry));
            break;

         case eAxisType.Rotary:
            axisList.Insert(0, ReadAxisRotary(xmlAxis, a_machinePartType, a_dataProvider, a_notAttachedGeometry));
            break;

         // A part with no axis carries only geometry, which waits in a_notAttachedGeometry for the
         // next axis read further up the walk.
         case eAxisType.None:
            var list = new domGeometryElementList();
            ReadGeometryElementList(xmlAxis, a_dataProvider, list, a_machinePartType);
            a_notAttachedGeometry.AddRange(list);
            break;
         }
      }

      return axisList;
   }


   /// <summary>
   /// Pending geometry is moved rather than copied, so a_notAttachedGeometry is empty after the
   /// call.
   /// </summary>
   private void CheckNotAttachedGeometry(domGeometryElementList a_notAttachedGeometry, domGeometryElementList a_geometry) {
      if (a_notAttachedGeometry.Count > 0) {
         a_geometry.AddRange(a_notAttachedGeometry);
         a_notAttachedGeometry.Clear();
      }
   }


   /// <summary>
   /// A missing table_attach_point gives a default attach point, and a machine with no part named
   /// table gives an empty axis list; geometry still pending after the walk goes to the static
   /// elements.
   /// </summary>
   private domKinematicChainTable ReadTableAxes(System.Xml.XmlNode a_root, IKinematicsDataProvider a_dataProvider) {
      var tableChain         = new domKinematicChainTable();
      var notAttachedGeometry = new domGeometryElementList();

      tableChain.AttachPoint = ReadTableAttachPoint(a_root.SelectSingleNode("child::pm:table_attach_point", m_nsmgr));
      var lastNode = a_root.SelectSingleNode("descendant::pm:machine_part[@NAME = 'table']", m_nsmgr);
      tableChain.Axes = ReadAxisList(lastNode, eMachinePartType.Table, a_dataProvider, notAttachedGeometry);

      //check if there is geometry not attached to any axis and machine part. Attach it to static elements
      CheckNotAttachedGeometry(notAttachedGeometry, m_staticElementList);
      return tableChain;
   }


   /// <summary>
   /// Follows the same steps as ReadTableAxes for the head chain, whose attach point also reads
   /// direction and orientation.
   /// </summary>
   private domKinematicChainHead ReadHeadAxes(System.Xml.XmlNode a_root, IKinematicsDataProvider a_dataProvider) {
      var headChain           = new domKinematicChainHead();
      var notAttachedGeometry = new domGeometryElementList();

      headChain.AttachPoint = ReadHeadAttachPoint(a_root.SelectSingleNode("child::pm:head_attach_point", m_nsmgr));

      var lastNode = a_root.SelectSingleNode("descendant::pm:machine_part[@NAME = 'head']", m_nsmgr);
      headChain.Axes = ReadAxisList(lastNode, eMachinePartType.Head, a_dataProvider, notAttachedGeometry);

      //check if there is geometry not attached to any axis and machine part. Attach it to static elements
      CheckNotAttachedGeometry(notAttachedGeometry, m_staticElementList);
      return headChain;
   }


   private static void OnValidateDocument(object sender, System.Xml.Schema.ValidationEventArgs e) {
      var message = e.Message;
   }
   #endregion

   #endregion

   #region integration

   /// <summary>
   /// Read machine from file.
   /// </summary>
   /// <param name="a_path">Path to file.</param>
   /// <returns>Machine kinematics</returns>
   IKinematicsRO IKinematicsReader.ReadFile(string a_path) {
      // COM callers get the model through domKinematicsComWrapper rather than as domKinematics
      // itself.
      return new domKinematicsComWrapper(this.ReadFile(a_path));
   }


   /// <summary>
   /// Only the literal start tag &lt;machine&gt; gets the schema namespace, so the pm-prefixed
   /// queries match; a root tag written any other way, for example with attributes, is left as it
   /// is, and parse errors from LoadXml propagate.
   /// </summary>
   IKinematicsRO IKinematicsReader.ReadText(string a_sText) {
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml(a_sText.Replace("<machine>", "<machine xmlns=\"x-schema:PowermillMachineTool\">"));
      return new domKinematicsComWrapper(this.Read(doc, false));
   }

   #endregion

   #region data

   /// <summary>
   /// Becomes the Parent of each returned model; it is null when the parameterless constructor was
   /// used.
   /// </summary>
   protected INotifier m_notifier;

   /// <summary>
   /// Normalized geometry paths already turned into elements in the current Read.
   /// </summary>
   private List<string> m_loadedShapes = new List<string>();

   /// <summary>
   /// Every geometry element loaded in the current Read, static and axis geometry alike.
   /// </summary>
   private domGeometryElementList m_geometryElements   = new domGeometryElementList();
   /// <summary>
   /// Refers to the StaticElements list of the model being read; Read sets it before any static
   /// part is parsed.
   /// </summary>
   private domStaticElementList   m_staticElementList;

   /// <summary>
   /// Created anew in each Read because it is bound to that document's name table.
   /// </summary>
   private System.Xml.XmlNamespaceManager m_nsmgr;
   /// <summary>
   /// Set at the start of each Read; when true, no geometry files are read.
   /// </summary>
   protected bool                         m_loadingTemplate;

   #endregion
}
