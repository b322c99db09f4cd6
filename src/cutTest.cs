using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cutTest : MonoBehaviour
{
    // The last capture shown; destroyed with its texture when the next one replaces it.
    private Sprite shot;

    // Start is called before the first frame update
    void Start()
    {
        
    }
 
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) {
            StartCoroutine(ScreenShot());
        }
    }
 
    IEnumerator ScreenShot() {
        // ReadPixels copies the active render target, so capture only after the frame is fully
        // drawn.
        yield return new WaitForEndOfFrame();
 
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        // Uploads the read pixels so the sprite displays them.
        tex.Apply();
 
        Sprite spr = Sprite.Create(tex, rect, new Vector2(0,0));
        if (shot != null) {
            Destroy(shot.texture);
            Destroy(shot);
        }
        shot = spr;
        this.GetComponent<Image>().sprite = spr;
    }
}
