using UnityEngine;

// have the camera follow the platformer man
public class PlatformerCameraController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    { }

    // Game tick, called 50x per second
    void FixedUpdate()
    {
        // find the camera
        Camera c = null;
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "2DCamera")
            {
                c = cam;
                break;
            }
        }

        // fix for obj viewer mode
        if (c == null)
        {
            return;
        }

        // find the player
        GameObject playerObj = GameObject.Find("2DPlayer");
        GameCharacter player = playerObj.GetComponent<GameCharacter>();
        if (player.UpdateCamera() == false)
        {
            return;
        }

        Vector3 campos = c.transform.position;
        Vector3 playerpos = playerObj.transform.position;

        // keep z consistent we'll be editing the campos variable, which is operable on the y and x axis
        // keep in mind, the z axis depth comes into play when we use a second camera
        playerpos.z = c.transform.position.z;
        campos.z = c.transform.position.z;

        // if we reset from far away, snap the camra to the right place
        if ((playerpos - campos).magnitude > 100.0f)
        {
            c.transform.position = playerpos;
            return;
        }

        // magic numbers to "tune" the camera speed
        c.transform.position = campos + (playerpos - campos) * Time.fixedDeltaTime * 1.1f; 
    }
}
