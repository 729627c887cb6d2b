/*
 * Holds the identifier keys used to look up option values such as the group mode, the device id,
 * the verbose-errors flag and the operation mode.
 */
using System;

namespace DorleNex.Shared.Constants
{
    public class OptionKeys
    {
        public const String kGroupMode = "dae9eef5-86db-42f4-baf4-ad80aaf85618";

        public const String kDeviceId = "3ff65483-f53d-4e38-ac90-019bbb1d217f";
        public const String kVerboseErrors = "cd341ac6-678e-4abf-9172-04fdbd719e93";

        public const String kOperationMode = "264d3e50-d978-45af-9dbb-93dce58426c3";
    }
}
