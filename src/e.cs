/*
 * Main menu: each mode button stores the chosen mode under the RaceMode PlayerPrefs key that
 * RaceManager reads, then loads build index 7. The other buttons load the customisation or credits
 * scenes, or quit. The control box shows the current input scheme and toggles it. JoystickMode is
 * set to 1, analog, on first run, and each toggle saves 1 for analog and 0 for digital.
 */
using UnityEngine;

public class e : MonoBehaviour
{
    private bool joystickMode;
    private Rect controlBox;

    public void Start()
    {
        if (!PlayerPrefs.HasKey("JoystickMode"))
            PlayerPrefs.SetInt("JoystickMode", 1);
        
        joystickMode = PlayerPrefs.GetInt("JoystickMode") == 1;
        
        // A 400 by 100 box anchored to the bottom-right corner of the screen, sized once at Start.
        controlBox = new Rect(Screen.width - 400, Screen.height - 100, 400, 100);
    }

    public void OnGUI()
    { 
        if ( GUI.Button( new Rect( 20, 40, 150, 150 ), "Free Ride" ) )
        {
            PlayerPrefs.SetInt("RaceMode", (int)RaceMode.FreeRide);
            Application.LoadLevel(7);
        }
        
        if ( GUI.Button( new Rect( 175, 40, 150, 150 ), "Time Trial" ) )
        {
            PlayerPrefs.SetInt("RaceMode", (int)RaceMode.TimeTrial);
            Application.LoadLevel(7);
        }
        
        if ( GUI.Button( new Rect( 330, 40, 150, 150 ), "Race" ) )
        {
            PlayerPrefs.SetInt("RaceMode", (int)RaceMode.Race);
            Application.LoadLevel(7);
        }
        
        if ( GUI.Button( new Rect( 485, 40, 150, 150 ), "Customize\nTruck" ) )
        {
            Application.LoadLevel("Customization");
        }
        
        if ( GUI.Button( new Rect( 640, 40, 150, 150 ), "EXIT" ) )
        {
            Application.Quit();
        }
        
        if ( GUI.Button( new Rect( 0, Screen.height - 30, 100, 30 ), "Credits" ) )
        {
            Application.LoadLevel("Credits");
        }        
        
        GUI.Box(controlBox, "");
        
        string tempString = "Current Control Mode: " + (joystickMode ? "Analog Joysticks" : "Digital Buttons");
        
        GUI.Label(new Rect(controlBox.x + 10, controlBox.y + 10, controlBox.width - 20, 30), tempString);
         
        tempString = "Press to change to " + (!joystickMode ? "Analog Joysticks" : "Digital Buttons");
         
        if ( GUI.Button( new Rect( controlBox.x + 10, controlBox.y + 40, controlBox.width - 20, 50 ), tempString ) )
        {
            // The choice is saved as soon as it flips, so the setting persists across scenes.
            joystickMode = !joystickMode;
            PlayerPrefs.SetInt("JoystickMode", (!joystickMode ? 0 : 1));
        }
        
    }
}
