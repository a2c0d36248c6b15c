/*
 * Shows a sequence of full-screen images, each fading in, holding and fading out, then loads
 * loadScene after the last one. Start begins at index -1 so the first NextImage shows image 0.
 * Update moves alpha toward 1 or 0 and advances when changeTime passes, and a key or tap before
 * the fade-out starts cuts straight to it.
 */
using UnityEngine;

public class Slideshow : MonoBehaviour
{
    public Texture[] images;

    public float fadeSpeed = 1.0f;

    public float imageTime = 3.0f;
    public string loadScene;
    public bool tapToSkip = true;

    private int index;
    private float alpha;
    private float changeTime;
    private float fadeTime;

    public void Start()
    {
        index = -1;
        alpha = 0;
        NextImage();
    }
    
    public void NextImage()
    {
        if ((index >= images.Length - 1))
            Application.LoadLevel(loadScene);
        else
        {
            // With imageTime 3 and fadeSpeed 1, an image shown at time t gets changeTime t + 3 and
            // fadeTime t + 1, so it fades in for 1 s and out for 2 s.
            changeTime = Time.time + imageTime;
            fadeTime = changeTime - 2.0f / fadeSpeed;
            alpha = 0;
            index++;
        }
    }
    
    public void FinishImage()
    {
        fadeTime = Time.time;
        changeTime = fadeTime + 1.0f / fadeSpeed;
    }

    public void Update()
    {
        if (!(alpha >= 255.0f) && !(Time.time >= fadeTime))
            alpha = Mathf.Lerp(alpha, 1.0f, Time.deltaTime * fadeSpeed);
            
        if (Time.time >= fadeTime)
            alpha = Mathf.Lerp(alpha, 0.0f, Time.deltaTime * fadeSpeed);
        
        if (Time.time >= changeTime)
            NextImage();
        
        if (tapToSkip && !(Time.time > fadeTime))
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
                FinishImage();
            else
                foreach (Touch touch in Input.touches)
                    if (touch.phase == TouchPhase.Began)
                        FinishImage();
    }
    
    public void OnGUI()
    {
        Color guiColor = GUI.color;
        guiColor.a = alpha;
        GUI.color = guiColor;
        
        // do the drawing
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), images[index], ScaleMode.StretchToFill);
    }
}
