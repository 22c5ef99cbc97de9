using UnityEngine;

public class CameraFullscreenOverlay : MonoBehaviour {

    public Texture2D centerTexture;

    void OnGUI()
    {
        // Nothing is drawn while an item is selected or the intro plays.
        if (RoomStateInfo.IsItemSelected || RoomStateInfo.IsIntroPlaying)
            return;

        int centerX = Screen.width / 2;
        int centerY = Screen.height / 2;

        // The rectangle is centred on the screen, sized to the texture's pixel width and height.
        Draw(centerX - centerTexture.width / 2, centerY - centerTexture.height / 2, centerTexture.width, centerTexture.height, centerTexture);

    }

    void Draw(float x, float y, float w, float h, Texture2D t)
    {
        GUI.DrawTexture(new Rect(x, y, w, h), t);
    }

}
