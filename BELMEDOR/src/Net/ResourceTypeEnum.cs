/*
 * Bit values selecting network resource kinds; ALL (15) sets bits 1, 2, 4 and 8.
 */
using System;

namespace BELMEDOR.Net {
	//--------------------------
	// Enum ResourceTypeEnum
	//--------------------------
	public enum ResourceTypeEnum {
		NETWORK = 1,
		DOMAIN = 2,
		SERVER = 4,
		ALL = 15,
		UNKNOWN = 128
	};
}
