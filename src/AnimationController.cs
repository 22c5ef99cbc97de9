/*
 * Plays sprite-sheet animations on a mesh. One SpriteAnimation entry is chosen at a time; its
 * material, optional mesh and optional sound are swapped in, and each fixed step a frame counter
 * is turned into a texture offset and scale. The Start* methods reset the shared frame state
 * (frame index, time in frame, direction, flip) and call UpdateUV. FixedUpdate advances that state
 * only while update_animation is set, but it refreshes the UVs every step, so SetFrame also shows
 * on a paused animation. An active_animation of -1 means nothing plays and FixedUpdate returns at
 * once.
 */
using UnityEngine;

// SpriteAnimation data structure
[System.Serializable]
public class SpriteAnimation
{
    public string Name;
    public Material Material;
    public int NumFrames;
    public int NumRows;
    public int NumColumns;
    public float TimePerFrame;
    public AudioClip Sound;
    public bool LoopSound = false;


    /// <summary>
    /// When false, FixedUpdate holds the last frame (or frame 0 when running backwards) and sets
    /// AnimationComplete instead of wrapping around.
    /// </summary>
    public bool LoopAnimation = true;
    /// <summary>
    /// Kept on the entry itself rather than on the controller, and reset to false each time this
    /// entry is started.
    /// </summary>
    [HideInInspector]
    public bool AnimationComplete = false;
    
    /// <summary>
    /// Put into the MeshFilter while this entry plays; entries without one restore the mesh saved
    /// in default_mesh.
    /// </summary>
    public Mesh CustomMesh;
}

public class AnimationController : MonoBehaviour
{

    public bool PlayAutomatically = true;

    /// <summary>
    /// Entries are addressed by index; DefaultAniamtionID picks the one used by Start and OnClick.
    /// </summary>
    public SpriteAnimation[] animations = new SpriteAnimation[0];
    public int DefaultAniamtionID = 0;
    /// <summary>
    /// -1 before any start and after StopAnimation; apart from GetCurrentAnimation and FixedUpdate,
    /// the methods that index animations with it expect a valid id.
    /// </summary>
    int active_animation = -1;
    int active_frame;
    /// <summary>
    /// Seconds spent in the current frame; it counts down into negative values while playing in
    /// reverse.
    /// </summary>
    float time_in_frame;
    bool update_animation = true;
    bool reverse_animation;
    bool flip_animation_x = false;
    Mesh default_mesh;

    public int GetActiveFrame()
    {
        return active_frame;
    }

    // Use this for initialization
    void Start()
    {
        reverse_animation = false;
        if (PlayAutomatically)
        {
            StartNewAnimation(DefaultAniamtionID);
        }
        else
        {
            // Sets up the default entry paused, so it stays on its first frame until another start
            // or a SetFrame call.
            StartNewAnimationNoUpdate(DefaultAniamtionID);
            SetFrame(0);
        }
    }

    public void StopAnimation()
    {
        active_animation = -1;
    }

    void StartNewAnimation(int animation_id)
    {
        StartNewAnimation_(animation_id, false);
    }
    void StartNewAnimationFlipX(int animation_id)
    {
        StartNewAnimation_(animation_id, true);
    }

    void StartNewAnimation_(int animation_id, bool flip_x)
    {
        // Restarting the id that is already playing also rewinds it to frame 0.
        time_in_frame = 0.0f;
        active_frame = 0;
        active_animation = animation_id;

        // we need this to be unshared, which leads to a reference leak
        this.GetComponent<MeshRenderer>().material = animations[active_animation].Material;

        update_animation = true;
        reverse_animation = false;
        flip_animation_x = flip_x;

        animations[active_animation].AnimationComplete = false;

        // The clip is stopped and replayed from the start even if the same clip was already
        // playing.
        if (animations[active_animation].Sound != null)
        {
            DebugSystem.Assert(audio != null, "Animation with a sound effect, without a sound source attached!");

            if (audio.isPlaying)
                audio.Stop();

            audio.clip = animations[active_animation].Sound;
            audio.loop = animations[active_animation].LoopSound;
            audio.Play();
        }

        if (animations[active_animation].CustomMesh != null)
        {
            // Captured only the first time any custom mesh is applied, so it keeps the filter's
            // original mesh for later restores.
            if(default_mesh == null)
                default_mesh = this.GetComponent<MeshFilter>().mesh;

            this.GetComponent<MeshFilter>().mesh = animations[active_animation].CustomMesh;
        }
        else if (default_mesh != null)
        {
            this.GetComponent<MeshFilter>().mesh = default_mesh;
        }

        // Shows the first frame at once rather than on the next fixed step.
        UpdateUV();
    }

    public int GetNumFrames()
    {
        return this.animations[active_animation].NumFrames;
    }

    public void SetFrame(int frame)
    {
        active_frame = frame;
        UpdateUV();
    }

    void StartNewAnimationNoUpdate(int animation_id)
    {
        time_in_frame = 0.0f;
        active_frame = 0;
        active_animation = animation_id;

        // we need this to be unshared, which leads to a reference leak
        this.GetComponent<MeshRenderer>().material = animations[active_animation].Material;

        animations[active_animation].AnimationComplete = false;

        // Paused: FixedUpdate keeps drawing this frame but never advances it; unlike
        // StartNewAnimation_, the sound and mesh are left unchanged.
        update_animation = false;
        reverse_animation = false;
        flip_animation_x = false;

        UpdateUV();
    }

    public string GetCurrentAnimation()
    {
        if (active_animation == -1)
            return string.Empty;

        if (animations[active_animation] == null)
            return string.Empty;

        return animations[active_animation].Name;
    }

    public void PlayAnimation(string name)
    {
        // The first entry with a matching name wins; if none matches, the current animation keeps
        // running and only a log line is written.
        for (int i = 0; i < animations.Length; ++i)
        {
            if (animations[i].Name == name)
            {
                StartNewAnimation(i);
                return;
            }
        }

        DebugSystem.Log(DebugSystemName.AnimationSystem, " animation {0} was nout found on the object {1}", name, this.gameObject.name);
    }
    public void PlayAnimationFlipX(string name)
    {
        for (int i = 0; i < animations.Length; ++i)
        {
            if (animations[i].Name == name)
            {
                StartNewAnimationFlipX(i);
                return;
            }
        }
        DebugSystem.Log(DebugSystemName.AnimationSystem, " animation {0} was nout found on the object {1}", name, this.gameObject.name);
    }

    public void StartAnimationNoUpdate(string chargingAnimation)
    {
        // find this animation. 
        for (int i = 0; i < animations.Length; ++i)
        {
            // An unknown name is ignored without logging.
            if (animations[i].Name == chargingAnimation)
            {
                StartNewAnimationNoUpdate(i);
                return;
            }
        }
    }

    void FixedUpdate()
    {
        if (active_animation == -1)
            return;

        if (update_animation)
        {
            if (!reverse_animation)
                time_in_frame += Time.fixedDeltaTime;
            else
                time_in_frame -= Time.fixedDeltaTime;
            
            // The check is strict and leftover time is dropped when the counter resets; e.g. with
            // TimePerFrame 0.1 and a 0.03 step the counter reads 0.03, 0.06, 0.09, 0.12, so the
            // frame changes on the fourth step.
            if (time_in_frame > animations[active_animation].TimePerFrame)
            {
                active_frame++;
                if (active_frame >= animations[active_animation].NumFrames)
                {
                    if (animations[active_animation].LoopAnimation)
                    {
                        active_frame = 0;
                    }
                    else
                    {
                        animations[active_animation].AnimationComplete = true;
                        active_frame = animations[active_animation].NumFrames - 1;
                    }
                }

                time_in_frame = 0.0f;
            }

            // Mirror of the forward case for reverse playback: the frame steps down, wrapping to
            // the last frame when looping, or stopping at 0 and marking the entry complete.
            if (time_in_frame < -animations[active_animation].TimePerFrame)
            {
                active_frame--;
                if (active_frame < 0)
                {
                    if (animations[active_animation].LoopAnimation)
                    {
                        active_frame = animations[active_animation].NumFrames - 1;
                    }
                    else
                    {
                        animations[active_animation].AnimationComplete = true;
                        active_frame = 0;
                    }
                }

                time_in_frame = 0.0f;
            }
        }

        // Runs even while paused, so frames set from outside are drawn.
        UpdateUV();

    }

    void UpdateUV()
    {
        // Each cell covers 1/NumColumns by 1/NumRows of the texture; e.g. with 4 columns, 2 rows
        // and frame 5, the size is (0.25, 0.5), col is 1 and row is 1, giving an offset of (0.25,
        // 0).
        Vector2 size = new Vector2(1.0f / animations[active_animation].NumColumns,
            1.0f / animations[active_animation].NumRows);

        int col = active_frame % animations[active_animation].NumColumns;
        int row = active_frame / animations[active_animation].NumColumns;

        // With one row, frames past the column count stay on row 0, while col still wraps by
        // modulo.
        if (animations[active_animation].NumRows == 1)
        {
            row = 0;
        }

        // Rows are counted from the top, because texture v grows upwards.
        Vector2 uv_offset = new Vector2(col * size.x, 1.0f - size.y - row * size.y);

        // Starting at the cell's right edge with a negative width samples it mirrored; in the
        // example above, the offset x becomes 0.5 and the width -0.25.
        if (flip_animation_x)
        {
            uv_offset.x += size.x;
            size.x = -size.x;

        }
        renderer.material.SetTextureOffset("_MainTex", uv_offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

    void ReverseCurrentAnimation()
    {
        // Only the direction of time changes; the frame stays where it is, and the next start
        // clears the flag.
        reverse_animation = true;
    }

    public void OnUnClick()
    {
        ReverseCurrentAnimation();
    }

    public void OnClick()
    {
        StartNewAnimation(DefaultAniamtionID);
    }

    public bool IsAnimationComplete()
    {
        // Only becomes true for entries with LoopAnimation off.
        return animations[active_animation].AnimationComplete;
    }
}
