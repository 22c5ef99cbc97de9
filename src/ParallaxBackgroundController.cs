/*
 * Each physics step, places the Background, Middle and Front layers from this object's position,
 * each with its own x and y factor. The first step that finds "Middle" also clones Middle and
 * Front 3 units further in z. It records the clones as Middle01 and Front01, which are then offset
 * in x by the layer's x scale. Until "Middle" exists, the whole update is skipped.
 */
using UnityEngine;

public class ParallaxBackgroundController : MonoBehaviour {
    GameObject background;
    GameObject middle;
    GameObject front;
    public float MiddleSpeedFactor = 0.9f;
    public float FrontSpeedFactor = 0.95f;

    public float MiddleSpeedFactorY = 0.8f;
    public float FrontSpeedFactorY = 0.8f;

    GameObject middle_copy;
    GameObject front_copy;
    bool init;
	// Use this for initialization
	void Start () {

	}

        /// <summary>
        /// Uses only pos.z; x and y come from this object. Example: x 10 with factor 0.9 gives 9,
        /// and y 2 with factor 0.8 gives 6.6, after the fixed +5.
        /// </summary>
        Vector3 ApplyTransformXY(Vector3 pos, float speed_factor_x, float offset_x, float speed_factor_y)
        {
            return new Vector3(transform.position.x * speed_factor_x + offset_x, transform.position.y * speed_factor_y + 5.0f, pos.z);
        }

	void FixedUpdate () {
            if (!init)
            {
                background = GameObject.Find("Background");
                middle = GameObject.Find("Middle");
                front = GameObject.Find("Front");
                if (middle == null)
                {
                    return;
                }
                middle_copy = (GameObject)Instantiate(middle);
                middle_copy.name = "Middle01";
                
                middle_copy.transform.position = new Vector3(middle_copy.transform.position.x, middle_copy.transform.position.y, middle_copy.transform.position.z + 3);

                front_copy = (GameObject)Instantiate(front);
                front_copy.name = "Front01";
                front_copy.transform.position = new Vector3(front_copy.transform.position.x, front_copy.transform.position.y, front_copy.transform.position.z + 3);
                init = true;
            }
            background.transform.position = ApplyTransformXY(background.transform.position, 1.0f, 0.0f, 1.0f);
            middle.transform.position = ApplyTransformXY(middle.transform.position, MiddleSpeedFactor, 0.0f, MiddleSpeedFactorY);
            front.transform.position = ApplyTransformXY(front.transform.position, FrontSpeedFactor, 0.0f, FrontSpeedFactorY);
            // The copy follows the same motion one x-scale further along; with scale 40 and
            // original x 9 it sits at 49.
            middle_copy.transform.position = ApplyTransformXY(middle_copy.transform.position, MiddleSpeedFactor, middle.transform.localScale.x, MiddleSpeedFactorY);
            front_copy.transform.position = ApplyTransformXY(front_copy.transform.position, FrontSpeedFactor, front_copy.transform.localScale.x, FrontSpeedFactorY);
        }

}
