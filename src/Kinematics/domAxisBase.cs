/*
 * Holds the state and behaviour shared by every machine axis, linear or rotary, each held as an
 * element of a domAxisList. An axis has a name, a direction, travel limits, an initial and a home
 * position, a priority, a machine part type and its own list of geometry elements. Most setters
 * raise a change notification through the inherited Notify, and the limit, unlimited and
 * initial-value setters do so only when the value actually changes. Subclasses supply the axis
 * Type, and their ordinal naming helpers build on ConvertIntToNumeral.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using Veltelio.Postprocessor.CommonResources.Properties;
    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the domAxisBase class
    /// </summary>
    public abstract class domAxisBase : domArrayElement<domAxisList, IKinematicsVisitor>, IAxis, IAxisRO
    {
        protected Point3D m_direction;

        private domGeometryElementList m_geometryElements = new domGeometryElementList();

        private string m_name;

        /// <summary>
        /// These are the finite limits used once IsUnlimited is cleared and no explicit limits were
        /// set. A new axis starts unlimited, so MinValue and MaxValue report the domKinematics
        /// defaults until IsUnlimited becomes false, and then report -100 and 100.
        /// </summary>
        private double m_minValue = -100;
        private double m_maxValue = 100;
        private bool m_isUnlimited = true;
        private double m_initValue = domKinematics.DefaultInitValue;
        protected double m_home = domKinematics.DefaultHome;
        protected eAxisPriority m_priority = domKinematics.DefaultPriority;

        private eMachinePartType m_machinePartType;

        public domAxisBase(string a_name)
        {
            this.Name = a_name;
        }

        /// <summary>
        /// Required element.
        /// </summary>
        public domGeometryElementList GeometryElements
        {
            get
            {
                return this.m_geometryElements;
            }

            set
            {
                // Parent is set on the incoming list before it is stored, so the value must not be
                // null; Clone in the subclasses relies on this to attach a copied list to the new
                // axis.
                value.Parent = this;
                this.m_geometryElements = value;
            }
        }

        public override string ToString()
        {
            return "Machine " + this.Name;
        }

        /// <summary>
        /// Direction. Not necessarily a unit-length vector.
        /// </summary>
        public Point3D Direction
        {
            get
            {
                return this.m_direction;
            }
            set
            {
                this.m_direction = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingValue, value));
            }
        }

        IPoint3D IAxisRO.Direction
        {
            get
            {
                return this.m_direction;
            }
        }

        /// <summary>
        /// Minimum possible value (relevant only if IsUnlimited is false)
        /// </summary>
        public double MinValue
        {
            get
            {
                // The stored minimum is kept but hidden while the axis is unlimited. Example: set
                // MinValue to -50 while IsUnlimited is true and this returns double.MinValue;
                // after IsUnlimited is set to false it returns -50.
                if (this.IsUnlimited)
                {
                    return domKinematics.DefaultMinValue;
                }
                else
                {
                    return this.m_minValue;
                }
            }

            set
            {
                // Compares against the stored field, not the getter, so changing a limit while the
                // axis is unlimited still stores it and notifies.
                if (this.m_minValue != value)
                {
                    this.m_minValue = value;
                    this.Notify(this.CreateNotification(eAction.Action_SettingConstraint, value));
                }
            }
        }

        /// <summary>
        /// Maximum possible value (relevant only if IsUnlimited is false)
        /// </summary>
        public double MaxValue
        {
            get
            {
                if (this.IsUnlimited)
                {
                    return domKinematics.DefaultMaxValue;
                }
                else
                {
                    return this.m_maxValue;
                }
            }

            set
            {
                if (this.m_maxValue != value)
                {
                    this.m_maxValue = value;
                    this.Notify(this.CreateNotification(eAction.Action_SettingRange, value));
                }
            }
        }

        /// <summary>
        /// If true, axis is unlimited, and MinValue and MaxValue are ignored.
        /// </summary>
        public bool IsUnlimited
        {
            get
            {
                return this.m_isUnlimited;
            }

            set
            {
                // Toggling this does not touch m_minValue or m_maxValue; only what the MinValue
                // and MaxValue getters report changes.
                if (this.m_isUnlimited != value)
                {
                    this.m_isUnlimited = value;
                    this.Notify(this.CreateNotification(eAction.Action_SettingUnlimited, value));
                }
            }
        }

        /// <summary>
        /// Initial position of an axis.
        /// </summary>
        public double InitValue
        {
            get
            {
                return this.m_initValue;
            }

            set
            {
                if (this.m_initValue != value)
                {
                    this.m_initValue = value;
                    this.Notify(this.CreateNotification(eAction.Action_SettingInitValue, value));
                }
            }
        }

        public string Name { get => this.m_name; set => this.m_name = value; }

        public override eContext Context
        {
            get
            {
                return eContext.Context_dom_kinematics;
            }
        }

        /// <summary>
        /// Returns a localized ordinal resource for 1, 2 and 3; any other value gets "th" appended
        /// to its decimal text, so 4 gives "4th" and 0 gives "0th".
        /// </summary>
        protected static string ConvertIntToNumeral(int a_iValue)
        {
            switch (a_iValue)
            {
                case 1: return Strings.s1st;
                case 2: return Strings.s2nd;
                case 3: return Strings.s3rd;
            }

            return a_iValue.ToString() + "th";
        }

        public double Home
        {
            get
            {
                return this.m_home;
            }

            // Unlike the limit setters, Home and Priority notify on every assignment, even when
            // the value is unchanged.
            set
            {
                this.m_home = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingHome, value));
            }
        }

        public eAxisPriority Priority
        {
            get
            {
                return this.m_priority;
            }

            set
            {
                this.m_priority = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingPriority, value));
            }
        }

        /// <summary>
        /// Name and MachinePartType are plain properties that raise no notification.
        /// </summary>
        public eMachinePartType MachinePartType { get => this.m_machinePartType; set => this.m_machinePartType = value; }

        public abstract eAxisType Type { get; }
    }
}
