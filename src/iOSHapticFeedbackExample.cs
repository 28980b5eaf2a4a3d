/*
 * Unity GUI that draws seven stacked buttons, triggering haptic feedback types 0 through 6.
 */
using UnityEngine;

public class iOSHapticFeedbackExample : MonoBehaviour
{
	public iOSHapticFeedbackExample ()
	{
	}

	void OnGUI ()
	{
		for( int i = 0; i < 7; i++ )
		{
			// Index 3 draws at y 180, leaving 10-pixel gaps.
			if( GUI.Button( new Rect( 0, i * 60, 300, 50 ), "Trigger " + ( iOSHapticFeedback.iOSFeedbackType ) i ) )
				iOSHapticFeedback.Instance.Trigger( (iOSHapticFeedback.iOSFeedbackType) i );
		}
	}
}
