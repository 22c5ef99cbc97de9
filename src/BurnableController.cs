/*
 * Makes a block catch fire when the object named lighter_2d comes within 0.3 units of it, or when
 * an exploding neighbour starts its sequence. The block explodes once it has burned for longer
 * than TRIGGER_OVER_TIME. While the block burns, FixedUpdate holds a pooled fire effect and a
 * burning sound; taking the lighter away in time puts the fire out and resets the timer. On
 * exploding it plays its effects and Animation and disables its collider. It then destroys the
 * breakables and ignites the burnables listed by its TriggerRange child's BurnableTrigger, and can
 * push nearby rigidbodies.
 */
using UnityEngine;

public class BurnableController : MonoBehaviour {

    private const float TRIGGER_OVER_TIME = 0.5f;

    public AudioClip[] ExplodeEffects;
    public AudioClip BurningEffect;
    GameObject fire_particle;
    GameObject lighter_2d;

    private float minPitch = 0.95f;
    private float maxPitch = 1.05f;

	// Use this for initialization
	void Start () 
    {
        fire_particle = null;
        // Looked up once by name; FixedUpdate reads its position every step, so the object has to
        // exist when Start runs.
        lighter_2d = GameObject.Find("lighter_2d");
    }

    private float over_time;
    private bool exploded;
    private bool explosion_sequence_started;

    public bool ApplyExplosionForce = true;
    public bool PlayExplosionEffect = true;
    
    /// <summary>
    /// Called by a neighbour that has just exploded; the flag keeps the burning branch running even
    /// without the lighter nearby.
    /// </summary>
    private void StartExplosionSequence()
    {
        if (exploded)
            return;
        
        explosion_sequence_started = true;
        float max_time = 0.2f;

        // A random head start of 0 to 0.2 s, so chained blocks go off between 0.3 and 0.5 s later
        // instead of all at once.
        over_time = Random.value * max_time;
        
    }

    void FixedUpdate()
    {

        Vector3 match_pos = lighter_2d.transform.position;
        Vector2 lighter_pos = new Vector2(match_pos.x, lighter_2d.transform.position.y);
		Vector3 my_pos = transform.position;
        Vector2 my_pos2d = new Vector2(my_pos.x, transform.position.y);


        if (exploded == true)
        {
            if (this.GetComponent<Animation>().isPlaying == false)
            {
                // Removes only this component; the GameObject and its renderer stay.
                Destroy(this);
            }
        }

        // The distance uses only x and y, so depth differences don't matter.
        if (explosion_sequence_started || (exploded == false &&  Vector2.Distance(lighter_pos, my_pos2d) < 0.3f))
        {
            if (fire_particle == null)
            {
                fire_particle = FireParticleEffectPool.GetUnusedEntry();
                if (fire_particle != null)
                    fire_particle.GetComponent<ParticleSystem>().Play();
            }

            // The burning clip is replayed whenever it stops, and is also gated by
            // PlayExplosionEffect.
            if (audio.isPlaying == false && PlayExplosionEffect)
            {
                audio.clip = BurningEffect;
                audio.pitch = Random.Range(minPitch, maxPitch);
                audio.Play();
            }

			
			// The fire effect is drawn at a fixed depth of z = 45; with the pool exhausted the block
			// burns without one.
			if (fire_particle != null)
				fire_particle.transform.position = new Vector3(transform.position.x, transform.position.y, 45.0f);

            over_time += Time.fixedDeltaTime;
            // The exploded flag makes everything below run a single time.
            if (exploded == false && over_time > TRIGGER_OVER_TIME)
            {

                DebugSystem.Assert(audio != null, "Explosion did not have an audio source..");
                if (PlayExplosionEffect && ExplodeEffects.Length > 0)
                {
                    audio.clip = ExplodeEffects[Random.Range(0, ExplodeEffects.Length)];
                    audio.pitch = Random.Range(minPitch, maxPitch);
                    audio.Play();
                }
                this.GetComponent<Animation>().Play();
                this.GetComponent<BoxCollider>().enabled = false;
                
                if(this.GetComponent<Rigidbody>() != null)
                    this.GetComponent<Rigidbody>().isKinematic = true;


                if (PlayExplosionEffect)
                {
					Vector3 pos = transform.position;
					ExplosionParticleEffectPool.PlayExplosionOnce(pos.x, transform.position.y, transform.position.z);
                }

                if (fire_particle != null)
                {
                    fire_particle.GetComponent<ParticleSystem>().Stop();
                    // ReturnObjectToPool returns null, which clears the field.
                    fire_particle = FireParticleEffectPool.ReturnObjectToPool(fire_particle);
                }

                exploded = true;
                explosion_sequence_started = false;
                Transform triggerRange = transform.Find("TriggerRange");

                // Without a TriggerRange child the early return also skips the chain reaction and
                // the explosion force.
                if (triggerRange == null)
                    return;

                BurnableTrigger burn_trigger = triggerRange.gameObject.GetComponent<BurnableTrigger>();

                // break breakables
                GameObject[] breakable_objects_in_range =  burn_trigger.GetBreakablesObjectsInRange();
                for(int i = 0; i < breakable_objects_in_range.Length;i++)
                {
                    if(breakable_objects_in_range[i] != null)
                    {
                        breakable_objects_in_range[i].GetComponent<BreakableBlockController>().StartExplosion();
                        // Nulling the slot writes into the trigger's own array, since the getter
                        // returns it by reference.
                        breakable_objects_in_range[i] = null;
                    }
                }
                

                // ignite burnables
                GameObject[] burnable_objects_in_range =  burn_trigger.GetBurnableObjectsInRange();
                for(int i = 0; i < burnable_objects_in_range.Length;i++)
                {
                    if(burnable_objects_in_range[i] == null)
                        continue;
                    // The block's own entry is skipped so it doesn't restart itself.
                    if(burnable_objects_in_range[i] == this.gameObject)
                        continue;

                    if(burnable_objects_in_range[i].GetComponent<BurnableController>() == null)
                        continue;

                    burnable_objects_in_range[i].GetComponent<BurnableController>().StartExplosionSequence();

                    burnable_objects_in_range[i] = null;
                }
                
                
                if (ApplyExplosionForce)
                {
					Vector3 center = transform.position;
                    float explosionRadius = 5;
                    float maxForce = 80.0f;
                    float minForce = 30.0f;

                    // Between 30 and 80; e.g. a Random.value of 0.5 gives 55.
                    float explosionForce = minForce + (maxForce - minForce) * Random.value;
                    

                    Collider[] hitColliders = Physics.OverlapSphere(center, explosionRadius);
                    foreach (Collider thisCollider in hitColliders)
                    {
						if(!thisCollider)
							continue;
                        if (thisCollider.rigidbody)
						{
                            //clamp strenght of explosions
                            float mass_scale = 1.0f;

                            // Bodies lighter than 1 get a hundredth of the force, e.g. 55 becomes
                            // 0.55; the 3.0 upwards modifier adds lift.
                            if(thisCollider.rigidbody.mass < 1.0f)
                                mass_scale = 0.01f;
                            
                            thisCollider.rigidbody.AddExplosionForce(explosionForce * mass_scale, center, explosionRadius, 3.0f);
						}
					}
				}
            }
        }
        else
        {
            if (fire_particle != null)
            {
                fire_particle.GetComponent<ParticleSystem>().Stop();
                audio.Stop();
                fire_particle = FireParticleEffectPool.ReturnObjectToPool(fire_particle);
            }

            // This branch also runs every step after exploding, because both flags are then false.
            over_time = 0.0f;
        }
    }
}
