using UnityEngine;

public class MemoryCheckPlugin {

	static AndroidJavaClass memoryCheck;

	/// <summary>
	/// Asks a Java class, through Unity's Android bridge, for free external space in bytes. This
	/// needs an Android player.
	/// </summary>
	public static long getExternalAvailableSpaceInBytes () {
		// The Java class wrapper is made once and kept in the static field.
		memoryCheck = memoryCheck ?? new AndroidJavaClass("com.example.memorycheck.MemoryCheck");
		return memoryCheck.CallStatic<long>("getExternalAvailableSpaceInBytes");
	}

	public static long getUsedMemoryInBytes () {		
		return 0;
	}

	public static long getAvailableVirtualMemoryInBytes () {		
		return 0;
	}
}
