/*
 * Holds program and data memory totals and the amounts consumed, and derives each percentage when
 * it is read.
 */
namespace BelreNor.Transformers
{
	public struct ToolMemoryConsumptionInfo
	{
		public int ProgramMemoryTotal { get; set; }
		public int ProgramMemoryConsumed { get; set; }
		public float ProgramMemoryPercentConsumed
		{
			get
			{
				// A zero total gives 0 instead of dividing by zero; for example, 300 consumed of
				// 1200 gives 25.
				return (ProgramMemoryTotal == 0f) ? 0.0f : (((float)ProgramMemoryConsumed) / ((float)ProgramMemoryTotal)) * 100.0f; 
			}
		}

		public int DataMemoryTotal { get; set; }
		public int DataMemoryConsumed { get; set; }
		public float DataMemoryPercentConsumed
		{
			get
			{
				return (DataMemoryTotal == 0f) ? 0.0f : (((float)DataMemoryConsumed) / ((float)DataMemoryTotal)) * 100.0f;
			}
		}
	}
}
