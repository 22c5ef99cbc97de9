using UnityEngine;

public class SecurityCameraAnim : MonoBehaviour {
        public AudioClip[] CamActivateEffects;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Picks a random clip and a pitch between 0.9 and 1.1 so repeated activations sound
        /// different. The array must not be empty.
        /// </summary>
        void StartAnimation()
        {
            AudioClip camActivate = CamActivateEffects[Random.Range(0, CamActivateEffects.Length)];
            audio.pitch = Random.Range(0.9f, 1.1f);
            audio.clip = camActivate;
            audio.Play();
        }
        

	// Update is called once per frame
	void Update () {
		
	}
}
