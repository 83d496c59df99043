/*
 * Flags naming the build or release stages in which something is available, attachable once to any
 * target. Values combine, so Debug | Beta is 0b1010. Available sets all eight low bits, and
 * NotAvailable sets none.
 */
using System;

namespace BriroZo.Core.Attributes;

[Flags]
public enum RuntimeAvailability
{
    NotAvailable = 0b_00000000,
    Internal = 0b_00000001,
    Debug = 0b_00000010,
    Alpha = 0b_00000100,
    Beta = 0b_00001000,
    Release = 0b_00010000,
    Available = 0b_11111111,
}

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
public class RuntimeAvailabilityAttribute : Attribute
{
    public readonly RuntimeAvailability Availability;
    public RuntimeAvailabilityAttribute(RuntimeAvailability availability) => Availability = availability;
}
