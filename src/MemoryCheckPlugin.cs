using UnityEngine;

public class MemoryCheckPlugin {

	static AndroidJavaClass memoryCheck;

	/// <summary>
	/// Asks a Java class, through Unity's Android bridge, for free external space in bytes. This
	/// needs an Android player.
	/// </summary>
	public static long getExternalAvailableSpaceInBytes () {
		long megaBytes = 0;

		// The Java class wrapper is made once and kept in the static field.
		memoryCheck = memoryCheck ?? new AndroidJavaClass("com.example.memorycheck.MemoryCheck");
		megaBytes = memoryCheck.CallStatic<long>("getExternalAvailableSpaceInBytes");
		
		return megaBytes;
	}

	public static long getUsedMemoryInBytes () {		
		return 0;
	}

	public static long getAvailableVirtualMemoryInBytes () {		
		return 0;
	}
}
