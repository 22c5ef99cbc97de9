/*
 * Plays this object's sound on the first GameCharacter entry. Clearing PlayOnPlayerEnter makes
 * every later entry, and any entry by another collider, only log.
 */
using UnityEngine;

public class msgTrigger : MonoBehaviour {
        public bool PlayOnPlayerEnter = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

            void OnTriggerEnter(Collider other) {
                GameCharacter gcc = other.GetComponent<GameCharacter>();
                if (gcc != null && PlayOnPlayerEnter) {
                    audio.Play();
                    Debug.Log("a");
                    PlayOnPlayerEnter = false;
                    return;
                }
                Debug.Log("bb");
            }
    }
