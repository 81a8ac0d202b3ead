/*
 * Visits a kinematics tree and decides whether it suits the standard solver, exposing the answer
 * as isKinematicsAppropriateForStandardSolver. VisitKinematicsStart resets the state, and the head
 * and table chain starts record which part the following axes belong to. Each axis visit checks
 * that axis and collects it, and VisitKinematicsEnd runs the whole-machine checks and then clears
 * the collected axes. Every check is ANDed into one flag, so a single failure keeps the result
 * false until the next VisitKinematicsStart.
 */
using Veltelio.Postprocessor.Dom.Fundamental;
using System.Collections.Generic;

namespace Veltelio.Postprocessor.Dom.Kinematics
{
	public class domKinematicsChecker : IKinematicsWithAxesOrderVisitor
	{
		/// <summary>
		/// Kept sorted by name by LoadLinearAxes; that order is the one the handedness test uses.
		/// </summary>
		protected List<IAxisRO> m_linearAxes = new List<IAxisRO>();
		protected List<IAxisRotaryRO> m_rotaryAxes = new List<IAxisRotaryRO>();
		/// <summary>
		/// The subset of m_rotaryAxes visited while inside the head chain.
		/// </summary>
		private List<IAxisRotaryRO> m_headRotaryAxes = new List<IAxisRotaryRO>();
		private bool m_b_kinematicsAppropriateForStandardSolver = true;
		/// <summary>
		/// Attach direction of the head. It stays null until a head chain is visited and is reset
		/// by Clean.
		/// </summary>
		protected IPoint3D m_headVector;
		private eMachinePartType m_machinePartType;

		protected IAxisRotaryRO LastRotaryAxis => m_rotaryAxes.Count != 0 ? m_rotaryAxes[m_rotaryAxes.Count - 1] : null;
		protected IAxisRotaryRO LastHeadRotaryAxis => m_headRotaryAxes.Count != 0 ? m_headRotaryAxes[m_headRotaryAxes.Count - 1] : null;

		public bool isKinematicsAppropriateForStandardSolver => m_b_kinematicsAppropriateForStandardSolver;
		protected bool CheckDirection(IPoint3D a_direction)
		{
			return !a_direction.IsZeroVector();
		}
		public bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj)
		{
			m_machinePartType = eMachinePartType.Table;
			return true;
		}
		public virtual bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj)
		{
			m_machinePartType = eMachinePartType.Head;
			// A zero attach direction fails the check.
			m_b_kinematicsAppropriateForStandardSolver &= CheckDirection(a_obj.AttachPoint.Direction);
			m_headVector = a_obj.AttachPoint.Direction;
			return true;
		}
		protected void LoadLinearAxes(IAxisRO a_obj)
		{
			for (int i = 0; i < m_linearAxes.Count; i++)
			{
				// Insertion keeps the list sorted with string.Compare: visiting Z, X, Y gives X,
				// Y, Z. An axis whose name equals an existing one goes after it.
				if (string.Compare(a_obj.Name, m_linearAxes[i].Name) < 0)
				{
					m_linearAxes.Insert(i, a_obj);
					return;
				}
			}
			m_linearAxes.Add(a_obj);
		}
		protected void LoadRotaryAxes(IAxisRotaryRO a_obj)
		{
			m_rotaryAxes.Add(a_obj);
		}
		private void LoadHeadRotaryAxes(IAxisRotaryRO a_obj)
		{
			m_headRotaryAxes.Add(a_obj);
		}
		public virtual bool VisitAxisLinearStart(IAxisRO a_obj)
		{
			m_b_kinematicsAppropriateForStandardSolver &= CheckDirection(a_obj.Direction);
			// Home must lie within [MinValue, MaxValue], with both ends inclusive.
			m_b_kinematicsAppropriateForStandardSolver &= CheckLimitMax(a_obj.MaxValue, a_obj.Home);
			m_b_kinematicsAppropriateForStandardSolver &= CheckLimitMin(a_obj.MinValue, a_obj.Home);
			LoadLinearAxes(a_obj);
			return false;
		}
		public virtual bool VisitAxisRotaryStart(IAxisRotaryRO a_obj)
		{
			m_b_kinematicsAppropriateForStandardSolver &= CheckDirection(a_obj.Direction);
			m_b_kinematicsAppropriateForStandardSolver &= CheckLimitMax(a_obj.MaxValue, a_obj.Home);
			m_b_kinematicsAppropriateForStandardSolver &= CheckLimitMin(a_obj.MinValue, a_obj.Home);
			LoadRotaryAxes(a_obj);
			// Only axes visited between the head chain's start and end count as head axes.
			if (m_machinePartType == eMachinePartType.Head)
				LoadHeadRotaryAxes(a_obj);
			return false;
		}
		public virtual bool VisitKinematicsStart(IKinematicsRO a_obj)
		{
			Clean();
			m_b_kinematicsAppropriateForStandardSolver = true;
			return true;
		}
		protected bool CheckAxesOrder(IKinematicsRO a_obj)
		{
			// Only domKinematics exposes AxisChain, so any other implementation passes this check.
			domKinematics kinematics = a_obj as domKinematics;

			if (kinematics == null)
				return true;

			bool isFoundLinearAxesAfterRotaryAxes = false;
			int linearAxisNum = 0;
			// Once a linear axis has been seen, every later rotary axis needs at least three
			// linear axes before it. L, R, L, L fails at R (count 1); L, L, L, R passes; R, L, L,
			// L passes because no linear axis precedes R.
			foreach (IAxis axis in kinematics.AxisChain)
			{
				if (axis.Type == eAxisType.Linear)
				{
					isFoundLinearAxesAfterRotaryAxes = true;
					linearAxisNum++;
				}
				else if (axis.Type == eAxisType.Rotary)
				{
					if (isFoundLinearAxesAfterRotaryAxes && linearAxisNum < 3)
						return false;
				}
			}
			return true;
		}
		protected bool CheckLimitMax(double a_max, double a_init)
		{
			return a_max >= a_init;
		}
		protected bool CheckLimitMin(double a_min, double a_init)
		{
			return a_min <= a_init;
		}
		protected void Clean()
		{
			m_headVector = null;
			m_rotaryAxes.Clear();
			m_headRotaryAxes.Clear();
			m_linearAxes.Clear();
		}
		public virtual void VisitKinematicsEnd(IKinematicsRO a_obj)
		{
			// Only a zero result from CheckLinearAxes and CheckRotaryAxes passes. Their other
			// codes tell the failures apart, but all of them fail the flag in the same way here.
			m_b_kinematicsAppropriateForStandardSolver &= !IsOrientationZero(a_obj);
			m_b_kinematicsAppropriateForStandardSolver &= IsOrientationOrthogonalToDirection(a_obj);
			m_b_kinematicsAppropriateForStandardSolver &= CheckLinearAxes() == 0;
			m_b_kinematicsAppropriateForStandardSolver &= CheckAxesOrder(a_obj);

			m_b_kinematicsAppropriateForStandardSolver &= CheckRotaryAxes() == 0;
			Clean();
		}

		protected bool IsOrientationZero(IKinematicsRO a_obj)
		{
			return a_obj.Head.AttachPoint.Orientation.IsZeroVector();
		}

		protected bool IsOrientationOrthogonalToDirection(IKinematicsRO a_obj)
		{
			return a_obj.Head.AttachPoint.Orientation.IsOrthogonal(m_headVector);
		}

		/// <summary>
		/// Expects at least three axes and is only called when there are exactly three. Table axis
		/// directions are negated first. det is the triple product v1·(v2×v3) rounded to 3
		/// decimals, so a nearly flat set such as det 0.0004 rounds to 0 and fails. Head axes
		/// (1,0,0), (0,1,0), (0,0,1) give det 1 and pass.
		/// </summary>
		private bool CheckForAxesAreRightHanded(List<IAxisRO> a_axes)
		{
			double vectorX;
			double vectorY;
			double vectorZ;

			if (a_axes[0].MachinePartType == eMachinePartType.Table)
			{
				vectorX = -(a_axes[0].Direction.X);
				vectorY = -(a_axes[0].Direction.Y);
				vectorZ = -(a_axes[0].Direction.Z);
			}
			else
			{
				vectorX = a_axes[0].Direction.X;
				vectorY = a_axes[0].Direction.Y;
				vectorZ = a_axes[0].Direction.Z;
			}

			double vectorX2;
			double vectorY2;
			double vectorZ2;
			if (a_axes[1].MachinePartType == eMachinePartType.Table)
			{
				vectorX2 = -(a_axes[1].Direction.X);
				vectorY2 = -(a_axes[1].Direction.Y);
				vectorZ2 = -(a_axes[1].Direction.Z);
			}
			else
			{
				vectorX2 = a_axes[1].Direction.X;
				vectorY2 = a_axes[1].Direction.Y;
				vectorZ2 = a_axes[1].Direction.Z;
			}

			double vectorX3;
			double vectorY3;
			double vectorZ3;
			if (a_axes[2].MachinePartType == eMachinePartType.Table)
			{
				vectorX3 = -(a_axes[2].Direction.X);
				vectorY3 = -(a_axes[2].Direction.Y);
				vectorZ3 = -(a_axes[2].Direction.Z);
			}
			else
			{
				vectorX3 = a_axes[2].Direction.X;
				vectorY3 = a_axes[2].Direction.Y;
				vectorZ3 = a_axes[2].Direction.Z;
			}
			double det = vectorX * vectorY2 * vectorZ3 - vectorX * vectorZ2 * vectorY3 + vectorY * vectorZ2 * vectorX3 
				- vectorY * vectorX2 * vectorZ3 + vectorZ * vectorX2 * vectorY3 - vectorZ * vectorY2 * vectorX3;
			det = System.Math.Round(det, 3);
			return det > 0;
		}
		/// <summary>
		/// Codes: 0 means pass or nothing to check. 1 means the only rotary axis is a head axis
		/// collinear with the head vector, and 2 means the same with more rotary axes. 3 means
		/// exactly two rotary axes that are collinear with each other.
		/// </summary>
		protected int CheckRotaryAxes()
		{
			if (m_headVector == null || LastRotaryAxis == null)
				return 0;

			if (LastHeadRotaryAxis != null && m_headVector.IsCollinear(LastHeadRotaryAxis.Direction))
			{
				if (m_rotaryAxes.Count == 1)
					return 1;
				else
					return 2;
			}

			if (m_rotaryAxes.Count == 2)
			{
				if (m_rotaryAxes[0].Direction.IsCollinear(m_rotaryAxes[1].Direction))
					return 3;
			}
			return 0;
		}
		/// <summary>
		/// Codes: 1 means not exactly three linear axes, 2 means some pair is not orthogonal, 3
		/// means not right-handed in name order, and 0 means pass.
		/// </summary>
		protected int CheckLinearAxes()
		{
			if (m_linearAxes.Count != 3)
				return 1;

			if (!(m_linearAxes[0].Direction.IsOrthogonal(m_linearAxes[1].Direction)))
				return 2;

			if (!(m_linearAxes[0].Direction.IsOrthogonal(m_linearAxes[2].Direction)))
				return 2;

			if (!(m_linearAxes[1].Direction.IsOrthogonal(m_linearAxes[2].Direction)))
				return 2;

			if (!CheckForAxesAreRightHanded(m_linearAxes))
				return 3;

			return 0;
		}

		public bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj)
		{
			return false;
		}

		public void VisitStaticElementListEnd(IKinematicsElementArrayListRO a_obj)
		{
		}

		/// <summary>
		/// Returning false makes domGeometryElementList.Accept skip its elements and its end call.
		/// </summary>
		public bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj)
		{
			return false;
		}

		public void VisitGeometryElementListEnd(IKinematicsElementArrayListRO a_obj)
		{
		}

		public void VisitGeometryElement(IGeometryElementRO a_obj)
		{
		}

		public bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj)
		{
			return true;
		}

		public void VisitAxisListEnd(IKinematicsElementArrayListRO a_obj)
		{
		}

		public void VisitAxisRotaryEnd(IAxisRotaryRO a_obj)
		{
		}

		public void VisitAxisLinearEnd(IAxisRO a_obj)
		{
		}

		public void VisitKinematicChainHeadEnd(IKinematicChainHeadRO a_obj)
		{
			// Reset so that axes outside either chain are recorded as belonging to neither the
			// head nor the table.
			m_machinePartType = eMachinePartType.None;
		}

		public void VisitKinematicChainTableEnd(IKinematicChainTableRO a_obj)
		{
			m_machinePartType = eMachinePartType.None;
		}

		public void VisitAttachPointHead(IAttachPointHeadRO a_obj)
		{
		}

		public void VisitAttachPointTable(IAttachPointRO a_obj)
		{
		}
	}
}
