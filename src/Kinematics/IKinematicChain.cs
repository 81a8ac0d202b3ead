/*
 * Declares the COM views of kinematic chains. The table chain pairs an origin-only attach point
 * with its axes, the head chain pairs a full attach point with its axes, and a plain chain exposes
 * only its axes.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;


[ComVisible(true)]
[Guid("0E95714D-03A5-4258-8922-6658DA88181E")]
public interface IKinematicChainTableRO {
   IAttachPointRO AttachPoint { get; }

   IKinematicsElementArrayListRO Axes { get; }
}


[ComVisible(true)]
[Guid("906250F7-A963-4116-A878-2784E4DF4E63")]
public interface IKinematicChainHeadRO {
   IAttachPointHeadRO AttachPoint { get; }

   IKinematicsElementArrayListRO Axes { get; }
}


[ComVisible(true)]
[Guid("2561F21B-FD26-4B35-92F1-775F69E81917")]
public interface IKinematicChainRO {
   IKinematicsElementArrayListRO Axes { get; }
}
