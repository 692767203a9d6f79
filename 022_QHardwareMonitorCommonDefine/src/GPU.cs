/*
 * Groups one GPU's sensor readings, with clock and load values nested in their own objects.
 */
using System;

namespace QHardwareMonitorCommon.Define
{
    public class GPU
    {
        public GPU()
        {
            // Creating both here lets callers set Clock or Load fields without a null check first.
            Clock = new GPUClock();
            Load = new GPULoad();
        }

        public GPUClock Clock { get; set; }
        public GPULoad Load { get; set; }
        public Nullable<float> Temperature { get; set; }
        public Nullable<float> Fan { get; set; }

        public string Type { get; set; }
    }
}
