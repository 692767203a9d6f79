/*
 * Load readings for a GPU; each of the four values stays null until set.
 */
using System;

namespace QHardwareMonitorCommon.Define
{
    public class GPULoad
    {
        public Nullable<float> Core { get; set; }
        public Nullable<float> MemoryControl { get; set; }
        public Nullable<float> VideoEngine { get; set; }
        public Nullable<float> Memory { get; set; }
    }
}
