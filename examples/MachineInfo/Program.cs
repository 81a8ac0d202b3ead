/*
 * Command-line tool that loads a kinematics model and prints it. When the first argument names an
 * existing file, the model is read from that file; otherwise the argument is taken as an eMtdType
 * name, matched without regard to case, and the built-in default for that type is used. It then
 * prints the type, each axis in chain order, the geometry count and the standard-solver check. It
 * saves the model when a second argument is given.
 */
namespace Veltelio.Postprocessor.Examples
{
    using System;
    using System.IO;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Veltelio.Postprocessor.Dom.Kinematics;

    /// <summary>
    /// Prints a machine and saves it where an output path is given.
    /// Usage: MachineInfo (MTD path | eMtdType name) [output .mtd path]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] a_args)
        {
            if (a_args.Length == 0)
            {
                // With no arguments the usage lists every eMtdType name and the exit code is 1; a
                // normal run returns 0.
                Console.Error.WriteLine("Usage: MachineInfo (MTD path | " + string.Join(" | ", Enum.GetNames(typeof(eMtdType))) + ") [output .mtd path]");
                return 1;
            }

            // A path that exists wins over an enum name, so a mistyped file path is parsed as a
            // type name and Enum.Parse throws.
            domKinematics kinematics = File.Exists(a_args[0])
                ? domKinematics.CreateExternalKinematics(new domNotificationManager(), a_args[0])
                : domKinematics.CreateDefaultKinematics(Enum.Parse<eMtdType>(a_args[0], true));

            Console.WriteLine("Machine type: " + kinematics.MtdType);
            foreach (IAxis axis in kinematics.AxisChain)
            {
                Point3D d = axis.Direction;
                string limits = axis.IsUnlimited ? "unlimited" : axis.MinValue + " .. " + axis.MaxValue;
                Console.WriteLine($"  {axis.Name}: {axis.Type} on the {axis.MachinePartType}, direction ({d.X}, {d.Y}, {d.Z}), limits {limits}, home {axis.Home}");
            }

            Console.WriteLine("Geometry elements: " + kinematics.GeometryElements.Count);
            Console.WriteLine("Appropriate for the standard solver: " + (kinematics.IsAppropriateForStandardSolver() ? "yes" : "no"));

            // Saving comes after all printing, so the description is already shown even if Save
            // throws.
            if (a_args.Length > 1)
            {
                kinematics.Save(a_args[1]);
                Console.WriteLine("Saved to " + a_args[1]);
            }

            return 0;
        }
    }
}
