/*
 * Clock readings for a GPU; each value stays null until set.
 */
using System;

namespace QHardwareMonitorCommon.Define
{
    public class GPUClock
    {
        public Nullable<float> Core { get; set; }
        public Nullable<float> Memory { get; set; }
        public Nullable<float> Shader { get; set; }
    }
}
