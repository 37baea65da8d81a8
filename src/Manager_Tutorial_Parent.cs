/*
 * Holds a static tutorial type and step that need no instance; ResetTutorial turns tutorials off.
 */
using UnityEngine;

public class Manager_Tutorial_Parent : MonoBehaviour
{
    public static TutorialType tutorialType;
    public static SInt tutorialStep;

    public static void ResetTutorial()
    {
        tutorialType = TutorialType.Off;
        tutorialStep.set(0);
    }
}
