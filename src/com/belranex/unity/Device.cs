/*
 * Reports a device tier, and the getter always returns DeviceLevel.Normal.
 */
using UnityEngine;

namespace com.belranex.unity
{
	public class Device
	{
		public static DeviceLevel Level
		{
			get
			{
				return DeviceLevel.Normal;
			}
		}
	}
}
