using UnityEngine;

// changes the global character state
/// <summary>
/// Members take implicit values in declaration order, so inserting or reordering shifts any stored
/// or serialized state numbers.
/// </summary>
public enum GameCharacterState
{
    /// <summary>
    /// State machine states for the player; EnterState runs the OnLeave handler of the current
    /// state, then the OnEnter handler of the next one, and FixedUpdate ticks the matching OnUpdate
    /// handler.
    /// </summary>
    IDLE,
    START_RUNNING,
    RUNNING,
    TURNING,
    STOP_RUNNING,
    START_JUMP,
    JUMPING,
    LANDING,
    GETTING_ON_LADDER,
    LADDER_IDLE,
    CLIMBING_LADDER,
    GETTING_OFF_LADDER,
    START_CAUGHT,
    END_CAUGHT,
    CREDITS
};

/// <summary>
/// Facing of the character; left-facing animations are played through PlayAnimationFlipX.
/// Only two facings exist; LEFT is zero, so a default-initialized field faces left.
/// </summary>
public enum LookDirection
{
    LEFT,
    RIGHT
};

public enum CaughtState
{
    WINDING_UP,
    STRUCK,
    FADE_OUT
};

// General gameplay states for an in game character
// very quick prototype of script-controlled game responses
// the functionality here is clearly broken into separate states
public class GameCharacter : MonoBehaviour
{    
    /// <summary>
    /// Range for the random pitch given to each sound effect in PlaySoundEffect.
    /// </summary>
    public float minPitch = 0.95f;
    public float maxPitch = 1.05f;

    // things that may need to be set from the editor
    private const float jump_force = 4.5f;
    private const float running_speed = 3.0f;
    private const float ladder_speed_vertical = 2.0f;
    /// <summary>
    /// Also reused as the minimum time on the ground before a jump and as the lock-in time when
    /// getting on a ladder.
    /// </summary>
    private const float min_time_in_air_for_ladder = 0.2f;

    /// <summary>
    /// Ground contact flags from these children are cleared at the end of every FixedUpdate, so
    /// they only reflect contacts reported since the last tick.
    /// </summary>
    private CharacterFeet feet;
    private CharacterTop top;

    public AudioClip[] WalkEffects;
    /// <summary>
    /// Frame numbers of the running animation that trigger a footstep sound when the animation
    /// reaches them.
    /// </summary>
    public int[]       WalkEffectFrames;

    public AudioClip[] JumpEffects;
    public AudioClip[] LandingEffects;

    public AudioClip[] ClimbingEffects;
    /// <summary>
    /// Frame numbers of the climbing animations that trigger a climbing sound.
    /// </summary>
    public int[]       ClimbinEffectFrames;

 
    /// <summary>
    /// Last animation frame seen, so a sound plays once per frame change rather than every tick
    /// while the frame holds.
    /// </summary>
    private int currAnimationFrameID; // used so we don't play animation twice on the same frame
    private GameObject active_checkpoint;
    private GameObject active_ladder;
    private Vector2 velocity;
    private GameCharacterState current_state;
    private AnimationController anim_controller;
    private LookDirection look_direction;

    private float jump_cooldown = 0.0f;
    private Vector3 last_position;
 
    private float time_on_ground = 0.0f;
    private float time_in_air = 0.0f;

    private GameObject game_resumed_obj;
    private GameObject game_saved_obj;

    private bool disallow_movement = false;
    /// <summary>
    /// Set by the side trigger colliders each tick and cleared at the end of FixedUpdate, so they
    /// block movement only while contact is still being reported.
    /// </summary>
    private bool colliding_right = false;
    private bool colliding_left = false;

    private float on_ladder_cooldown = 0.0f;

    private GameObject camera_2d;

    private float caught_time = 0.0f;

    // given the ladder transform and collider, what is the approx location of the center of the ladder
    private float CalcLadderCenterX(GameObject ladder)
    {
        Vector3 ladderPos = ladder.transform.position;
        // Uses the collider center offset, so a ladder whose collider is shifted from its pivot
        // still centers correctly.
        float pos = ladderPos.x + ladder.GetComponent<BoxCollider>().center.x;
        return pos;
    }

    /// <summary>
    /// The camera stops following once the credits state is entered.
    /// </summary>
    public bool UpdateCamera()
    {
        if (current_state == GameCharacterState.CREDITS)
        {
            return false;
        }

        return true;
    }

    public bool IsRespawning()
    { 
        if (current_state == GameCharacterState.START_CAUGHT ||
            current_state == GameCharacterState.END_CAUGHT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called with a ladder the player is touching; it attaches only when the player is near the
    /// ladder center, not already on a ladder, not running on the ground, airborne long enough, and
    /// below the top of the ladder.
    /// </summary>
    public void SetActiveLadder(GameObject ladder)
    {
        // disallow interactions with ladders while we're trying to respawn
        if (current_state == GameCharacterState.START_CAUGHT ||
            current_state == GameCharacterState.END_CAUGHT)
        {
            return;
        }

        float ladder_center = this.CalcLadderCenterX(ladder);
        float dist_to_center = Mathf.Abs(this.transform.position.x - ladder_center);

        // filter the distance so we have to stay in the middle
        if (dist_to_center > 0.3f)
        {
            if (this.active_ladder != null)
            {
                this.LeaveActiveLadder(this.active_ladder);
            }
            return;
        }

        // if we're already opn a fladdder, do nothing
        if (this.active_ladder != null)
        {
            return;
        }

        // we can't get on the ladder if we're moving foward
        if (this.feet.IsOnGround() && GameInput.GetHorizontalMovement() != 0.0f)
        {
            return;
        }

        // need to be in the air for a bit before we allow ladder contact,
        // otherwise you'll just jump on a ladder and shoot onto the platform
        if (this.time_in_air < min_time_in_air_for_ladder)
        {
            return;
        }

        float magicOffsetToCenterOfLadderCollider = 0.3f;
        float vert = GameInput.GetVerticalMovement();

        // no downwards interaction
        //
        // magic offset 
        //  charcter is about 0.5 units
        //  we also need to account for animations needs (character pivot at feet)
        if (this.transform.position.y + magicOffsetToCenterOfLadderCollider >
            (ladder.transform.position.y + ladder.transform.GetComponent<BoxCollider>().size.y / 2.0f))
        {
            return;
        }

        this.active_ladder = ladder;
        EnterState(GameCharacterState.GETTING_ON_LADDER);
    }

    /// <summary>
    /// Does nothing unless the given ladder is the active one, so a stale exit from another ladder
    /// can't drop the player.
    /// </summary>
    public void LeaveActiveLadder(GameObject ladder)
    {
        if (this.active_ladder == ladder)
        {
            this.active_ladder = null;
            EnterState(GameCharacterState.GETTING_OFF_LADDER);
        }
    }

    public void EnterCollisionRight()
    {
        this.colliding_right = true;
    }

    public void EnterCollisionLeft()
    {
        this.colliding_left= true;
    }

    // use this for initialization
    void Start()
    {
        this.feet = this.GetComponentInChildren<CharacterFeet>();
        this.top = this.GetComponentInChildren<CharacterTop>();

        // invalid value for start of program
        this.current_state = (GameCharacterState)(-1);
                
        this.anim_controller = this.GetComponent<AnimationController>();

        this.look_direction = LookDirection.RIGHT;

        this.EnterState(GameCharacterState.IDLE);

        this.camera_2d = GameObject.Find("2DCamera");
    }

    // update self
    // FixedUpdate called 50x a second in editor
    void FixedUpdate()
    {        
        float dt = Time.fixedDeltaTime;

        // update state timers
        this.jump_cooldown -= Time.fixedDeltaTime;

        // store prev position
        this.last_position = this.transform.position;
        
        if (this.feet.IsOnGround())
        {
            this.time_on_ground += Time.fixedDeltaTime;
            this.time_in_air = 0.0f;
        }
        else
        {
            this.time_on_ground = 0.0f;
            this.time_in_air += Time.fixedDeltaTime;
        }

        // simple state machine tick
        if (RoomStateInfo.IsIntroPlaying == false)
        {
            switch (this.current_state)
            {
                case GameCharacterState.IDLE:
                    this.OnUpdate_IDLE(dt);
                    break;
                case GameCharacterState.START_RUNNING:
                    this.OnUpdate_START_RUNNING(dt);
                    break;
                case GameCharacterState.RUNNING:
                    this.OnUpdate_RUNNING(dt);
                    break;
                case GameCharacterState.TURNING:
                    this.OnUpdate_TURNING(dt);
                    break;
                case GameCharacterState.STOP_RUNNING:
                    this.OnUpdate_STOP_RUNNING(dt);
                    break;
                case GameCharacterState.START_JUMP:
                    this.OnUpdate_START_JUMP(dt);
                    break;
                case GameCharacterState.JUMPING:
                    this.OnUpdate_JUMPING(dt);
                    break;
                case GameCharacterState.LANDING:
                    this.OnUpdate_LANDING(dt);
                    break;
                case GameCharacterState.GETTING_ON_LADDER:
                    this.OnUpdate_GETTING_ON_LADDER(dt);
                    break;
                case GameCharacterState.LADDER_IDLE:
                    this.OnUpdate_LADDER_IDLE(dt);
                    break;
                case GameCharacterState.CLIMBING_LADDER:
                    this.OnUpdate_CLIMBING_LADDER(dt);
                    break;
                case GameCharacterState.GETTING_OFF_LADDER:
                    this.OnUpdate_GETTING_OFF_LADDER(dt);
                    break;
                case GameCharacterState.START_CAUGHT:
                    this.OnUpdate_START_CAUGHT(dt);
                    break;
                case GameCharacterState.END_CAUGHT:
                    this.OnUpdate_END_CAUGHT(dt);
                    break;
                case GameCharacterState.CREDITS:
                    this.OnUpdate_CREDITS(dt);
                    break;

                default:
                    break;
            }
        }

        // gross, move these to more organized better places
        // set the flags used for drawing the stats area
        if (this.game_saved_obj == null)
        {
            this.game_resumed_obj= GameObject.Find("game_resumed_text");
            this.game_resumed_obj.animation.Play();

            this.game_saved_obj = GameObject.Find("game_saved_text");
            this.game_saved_obj.animation.Play();
        }

        // fix for screenshots
        if (this.camera_2d != null)
        {
            // fix the position after the character moves, to account for physics
            Vector3 pos = this.camera_2d.transform.position;

            // controlls where the game_saved message appears on the screen between the
            // checkpoint and the player
            if (this.active_checkpoint != null)
            { 
                // Net downward shift of 1.5 units from the camera position.
                pos.y += 0.5f;
                pos.y -= 2.0f;

                // draw between the checkpoint and the player
                pos.z = this.active_checkpoint.transform.position.z - 3.0f;
            }

            this.game_resumed_obj.transform.position = pos;
            this.game_saved_obj.transform.position = pos;
        }

        // reset the feet state for next tick
        this.feet.ResetOnGroundState();
        this.top.ResetOnGroundState();

        this.colliding_left = false;
        this.colliding_right = false;
    }

    void OnCollisionEnter(Collision collision)
    {        
    }

    internal void OnMovingPlatform()
    {
        this.feet.OnMovingPlatform();
    }

    /// <summary>
    /// Ignored when no checkpoint has been reached or while a respawn is already running, so a
    /// respawn always has a position to return to.
    /// </summary>
    internal void StartRespawnAtCurrentCheckpoint()
    {
        if (this.active_checkpoint == null)
        {
            return;
        }

        // we are are already respanwing, do nothing
        if (this.current_state == GameCharacterState.START_CAUGHT ||
            this.current_state == GameCharacterState.END_CAUGHT)
        {
            return;
        }

        this.EnterState(GameCharacterState.START_CAUGHT);
    }

    /// <summary>
    /// Air movement: input against the facing direction is zeroed, so the player can't turn around
    /// mid-jump.
    /// </summary>
    void UpdatePlayerMovementLockedDirection(float dt)
    {
        // WARNING: This is an input method
        float horiz_mov = GameInput.GetHorizontalMovement();

        // filter collisions
        if (horiz_mov > 0 && this.colliding_right)
        {
            return;
        }

        if (horiz_mov < 0 && this.colliding_left)
        {
            return;
        }

        // disallow movemnent without facing the same direction
        if (horiz_mov < 0 && this.look_direction == LookDirection.RIGHT)
        {
            horiz_mov = 0;
        }

        // disallow movemnent without facing the same direction
        if (horiz_mov > 0 && this.look_direction == LookDirection.LEFT)
        {
            horiz_mov = 0;
        }

        this._ApplyMovement(horiz_mov, dt);
    }

    void _ApplyMovement(float movement_direction, float dt)
    {
        if (this.disallow_movement)
        {
            return;
        }

        // play an intro if we are entering for the first time
        if (RoomStateInfo.IsIntroPlaying)
        {
            return;
        }

        // move a position based on the direction the character is facing
        Vector3 pos = this.transform.right * GameCharacter.running_speed * dt * movement_direction;
        this.transform.Translate(pos);
    }

    internal bool IsThisActivecheckpoint(GameObject cp)
    {
        return (this.active_checkpoint == cp);
    }

    /// <summary>
    /// Movement is disabled for good; any later return to IDLE redirects straight back into
    /// CREDITS.
    /// </summary>
    public void PlayerEnterCredits()
    {
        if (this.current_state == GameCharacterState.CREDITS)
        {
            return;
        }

        this.EnterState(GameCharacterState.CREDITS);
        this.disallow_movement = true;
    }
    
    void UpdatePlayerMovement(float dt)
    {
        // WARNING: This is an input method
        float horiz_mov = GameInput.GetHorizontalMovement();

        // filter collisions
        if (horiz_mov > 0 && this.colliding_right)
        {
            return;
        }

        if (horiz_mov < 0 && this.colliding_left)
        {
            return;
        }

        this._ApplyMovement(horiz_mov, dt);
    }

    void ShowGameSavedMessage()
    {
        // Found by name, since the default checkpoint calls this from its Start, before
        // FixedUpdate has cached game_saved_obj.
        GameObject.Find("game_saved_text").GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Returns true only when the checkpoint becomes active, which the caller uses to play the
    /// activation effects. A later checkpoint replaces the active one only if it lies farther
    /// right.
    /// </summary>
    internal bool OnEnterCheckpoint(GameObject checkpoint)
    {
        // checkpoints are somewhat sequental in the level, keep track of which is active
        // to get back to where the player left off
        if (this.active_checkpoint == null)
        {
            this.active_checkpoint = checkpoint;
            this.ShowGameSavedMessage();
            return true;
        }

        // skip the defautl checkpoint
        if (this.active_checkpoint == this.gameObject)
        {
            return false;
        }

        // only increment the position if we're farther right (could happen if
        // you run past other checkpoints backtracking
        Vector3 new_checkpoint_pos = checkpoint.transform.position;
        // Equal x is rejected too, so re-entering the same checkpoint returns false.
        if (new_checkpoint_pos.x <= this.active_checkpoint.transform.position.x)
        {
            return false;
        }        

        this.active_checkpoint = checkpoint;
        this.ShowGameSavedMessage();
        return true;
    }
     
    // try to keep all basic code here, weird stuff like animation completion and stuff can be in update code
    void EnterState(GameCharacterState next_state)
    {
        
        // Re-entering the current state is treated as a logic error; handlers that call EnterState
        // from OnEnter must target a different state.
        DebugSystem.Assert(next_state != this.current_state, "switching to the same state, error in the state machine logic");

        DebugSystem.Log(DebugSystemName.PlatformerPlayerAnimation, "leaving {0}\n entering {1}", this.current_state, next_state);
        switch (this.current_state)
        {
            case GameCharacterState.IDLE:
                this.OnLeave_IDLE(); 
                break;
            case GameCharacterState.START_RUNNING:
                this.OnLeave_START_RUNNING();
                break;
            case GameCharacterState.RUNNING:
                this.OnLeave_RUNNING(); 
                break;
            case GameCharacterState.TURNING:
                this.OnLeave_TURNING(); 
                break;
            case GameCharacterState.STOP_RUNNING:
                this.OnLeave_STOP_RUNNING(); 
                break;
            case GameCharacterState.START_JUMP:
                this.OnLeave_START_JUMP(); 
                break;
            case GameCharacterState.JUMPING:
                this.OnLeave_JUMPING(); 
                break;
            case GameCharacterState.LANDING:
                this.OnLeave_LANDING(); 
                break;
            case GameCharacterState.GETTING_ON_LADDER:
                this.OnLeave_GETTING_ON_LADDER();
                break;
            case GameCharacterState.LADDER_IDLE:
                this.OnLeave_LADDER_IDLE();
                break;
            case GameCharacterState.CLIMBING_LADDER:
                this.OnLeave_CLIMBING_LADDER();
                break;
            case GameCharacterState.GETTING_OFF_LADDER:
                this.OnLeave_GETTING_OFF_LADDER();
                break;
            case GameCharacterState.START_CAUGHT:
                this.OnLeave_START_CAUGHT();
                break;
            case GameCharacterState.END_CAUGHT:
                this.OnLeave_END_CAUGHT();
                break;
            case GameCharacterState.CREDITS:
                this.OnLeave_CREDITS();
                break;
        }

        // The new state is set before OnEnter runs so nested EnterState calls from OnEnter leave
        // from the right state.
        this.current_state = next_state;
        switch (next_state)
        {
            case GameCharacterState.IDLE:
                this.OnEnter_IDLE(); 
                break;
            case GameCharacterState.START_RUNNING:
                this.OnEnter_START_RUNNING();
                break;
            case GameCharacterState.RUNNING:
                this.OnEnter_RUNNING(); 
                break;
            case GameCharacterState.TURNING:
                this.OnEnter_TURNING(); 
                break;
            case GameCharacterState.STOP_RUNNING:
                this.OnEnter_STOP_RUNNING(); 
                break;
            case GameCharacterState.START_JUMP:
                this.OnEnter_START_JUMP(); 
                break;
            case GameCharacterState.JUMPING:
                this.OnEnter_JUMPING(); 
                break;
            case GameCharacterState.LANDING:
                this.OnEnter_LANDING(); 
                break;
            case GameCharacterState.GETTING_ON_LADDER:
                this.OnEnter_GETTING_ON_LADDER();
                break;
            case GameCharacterState.LADDER_IDLE:
                this.OnEnter_LADDER_IDLE();
                break;
            case GameCharacterState.CLIMBING_LADDER:
                this.OnEnter_CLIMBING_LADDER();
                break;
            case GameCharacterState.GETTING_OFF_LADDER:
                this.OnEnter_GETTING_OFF_LADDER();
                break;
            case GameCharacterState.START_CAUGHT:
                this.OnEnter_START_CAUGHT();
                break;
            case GameCharacterState.END_CAUGHT:
                this.OnEnter_END_CAUGHT();
                break;
            case GameCharacterState.CREDITS:
                this.OnEnter_CREDITS();
                break;
        }
    }

    void OnEnter_IDLE()
    {
        if (this.disallow_movement)
        {
            this.EnterState(GameCharacterState.CREDITS);
            return;
        }

        if (this.look_direction == LookDirection.RIGHT)
        { 
            this.anim_controller.PlayAnimation("idle");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("idle");
        }

        return;
    }

    bool CanPlayerJump()
    {
        // Requires feet on ground with nothing on top, the previous jump's cooldown over and at
        // least 0.2 s on the ground.
        if (this.feet.IsOnGround() &&
            !this.top.IsOnGround() &&
            this.jump_cooldown <= 0.0f &&
            this.time_on_ground > GameCharacter.min_time_in_air_for_ladder &&
            RoomStateInfo.IsIntroPlaying == false)
        {
            return true;
        }

        return false;
    }

    void OnUpdate_IDLE(float dt)
    {
        // simple state transitions
        if (RoomStateInfo.IsIntroPlaying)
        {
            return;
        }
            
        float horiz_mov = GameInput.GetHorizontalMovement();

        // turn around
        if (this.look_direction == LookDirection.RIGHT && horiz_mov < 0.0f)
        {
            this.EnterState(GameCharacterState.TURNING);
            return;
        }

        if (this.look_direction == LookDirection.LEFT && horiz_mov > 0.0f)
        {
            this.EnterState(GameCharacterState.TURNING);
            return;
        }

        // START_JUMP
        if (this.CanPlayerJump() && GameInput.IsJumpKeyDown())
        {
            this.EnterState(GameCharacterState.START_JUMP);
            return;
        }

        if (this.look_direction == LookDirection.RIGHT && horiz_mov > 0.0f)
        {
            this.EnterState(GameCharacterState.START_RUNNING);
            return;
        }

        // running left 
        if (this.look_direction == LookDirection.LEFT && horiz_mov < 0.0f)
        {
            this.EnterState(GameCharacterState.START_RUNNING);
            return;
        }
    }

    void OnLeave_IDLE() { }
    

    void OnEnter_START_RUNNING()
    {
        if (this.look_direction == LookDirection.RIGHT)
        {        
            this.anim_controller.PlayAnimation("start_running");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("start_running");
        }
    }

    void OnUpdate_START_RUNNING(float dt)
    {
        if (this.anim_controller.IsAnimationComplete())
        {
            this.EnterState(GameCharacterState.RUNNING);
            return;
        }

        this.UpdatePlayerMovement(dt);
    }

    void OnLeave_START_RUNNING() { }

    void OnEnter_RUNNING()
    {
        if (this.look_direction == LookDirection.RIGHT)
        {
            this.anim_controller.PlayAnimation("running");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("running");
        }

        this.currAnimationFrameID = this.anim_controller.GetActiveFrame();
    }

    void OnUpdate_RUNNING(float dt)
    {
        float horiz_mov = GameInput.GetHorizontalMovement();

        // turn around
        if (this.look_direction == LookDirection.LEFT && horiz_mov > 0.0f)
        {
            this.EnterState(GameCharacterState.STOP_RUNNING);
            return;
        }

        if (this.look_direction == LookDirection.RIGHT && horiz_mov < 0.0f)
        {
            this.EnterState(GameCharacterState.STOP_RUNNING);
            return;
        }

        if (horiz_mov == 0.0f)
        {
            this.EnterState(GameCharacterState.STOP_RUNNING);
            return;
        }

        // START_JUMP
        if (this.CanPlayerJump() && GameInput.IsJumpKeyDown())
        {
            this.EnterState(GameCharacterState.START_JUMP);
            return;
        }

        // poll for footsteps
        int activeFrame = this.anim_controller.GetActiveFrame();

        // Footsteps only when the frame changes, so a frame held over several ticks plays one
        // sound.
        if (this.currAnimationFrameID != activeFrame)
        {
            for (int i=0; i<this.WalkEffectFrames.Length; ++i)
            {
                if (activeFrame == this.WalkEffectFrames[i])
                {
                    this.PlaySoundEffect(GameCharacterState.RUNNING);
                    break;
                }
            }
        }

        this.currAnimationFrameID = activeFrame;

        this.UpdatePlayerMovement(dt);
    }

    private void PlaySoundEffect(GameCharacterState evnt)
    {
        // Default pick; every listed event replaces it, so WalkEffects must hold at least one clip
        // even for other sounds.
        AudioClip clip = this.WalkEffects[Random.Range(0, this.WalkEffects.Length)];
        switch(evnt)
        {
        case GameCharacterState.RUNNING:
            clip = this.WalkEffects[Random.Range(0, this.WalkEffects.Length)];
            break;
            
        case GameCharacterState.START_JUMP:
            clip = this.JumpEffects[Random.Range(0, this.JumpEffects.Length)];
            break;

        case GameCharacterState.LANDING:
            clip = this.LandingEffects[Random.Range(0, this.LandingEffects.Length)];
            break;

        case GameCharacterState.CLIMBING_LADDER:
            clip = this.ClimbingEffects[Random.Range(0, this.ClimbingEffects.Length)];
            break;

        default:
            Debug.LogError("Sound effect did not exist for type " + evnt);
            break;
        }

        if (clip != null)
        {
            this.audio.clip = clip;

            // fudge the pitch on each play, helps overlapping transition sounds
            this.audio.pitch = Random.Range(this.minPitch, this.maxPitch);
            this.audio.Play();
        }
    }

    void OnLeave_RUNNING() { }

    void OnEnter_TURNING()
    {
        // check for our target walk location
        float horiz_mov = GameInput.GetHorizontalMovement();

        // WARNING: Hack: we are using the target walk to determine which way to turn
        if (horiz_mov > 0.0f)
        {
            this.look_direction = LookDirection.RIGHT;
        }
        else
        {
            this.look_direction = LookDirection.LEFT;
        }

        // using the keyboard, flip the animation
        if (this.look_direction == LookDirection.RIGHT)
        {
            this.anim_controller.PlayAnimationFlipX("turn_left");
        }
        else
        {
            this.anim_controller.PlayAnimation("turn_left");
        }
    }

    void OnUpdate_TURNING(float dt)
    {

        if (this.anim_controller.IsAnimationComplete())
        {
            this.EnterState(GameCharacterState.IDLE);
            return;
        }
    }

    void OnLeave_TURNING() { }

    void OnEnter_STOP_RUNNING()
    {
        // we don't have a stop running animation, so skip this step
        this.EnterState(GameCharacterState.IDLE);
    }

    void OnUpdate_STOP_RUNNING(float dt)
    {
        if (this.anim_controller.IsAnimationComplete())
        {
            this.EnterState(GameCharacterState.IDLE);
            return;
        }
    }

    void OnLeave_STOP_RUNNING() { }

    void OnEnter_START_JUMP()
    {
        // apply jump force
        DebugSystem.Log(DebugSystemName.PlatformerPlayer, "jump");
        
        // Also keeps CanPlayerJump false for 0.4 s after takeoff, while the feet may still report
        // ground.
        this.jump_cooldown = 0.4f; // this is a magic number that equals the animation time
        this.rigidbody.AddRelativeForce(Vector3.up * jump_force, ForceMode.Impulse);               

        if (this.look_direction == LookDirection.RIGHT)
        {
            this.anim_controller.PlayAnimation("jump");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("jump");
        }

        this.PlaySoundEffect(GameCharacterState.START_JUMP);
    }

    void OnUpdate_START_JUMP(float dt)
    {
        if (this.anim_controller.IsAnimationComplete())
        {
            this.EnterState(GameCharacterState.JUMPING);
        }

        // No return after the transition, so movement is still applied on the tick the state
        // changes.
        this.UpdatePlayerMovementLockedDirection(dt);
    }

    void OnLeave_START_JUMP() { }

    void OnEnter_JUMPING()
    {
        if (this.look_direction == LookDirection.RIGHT)
        {
            this.anim_controller.PlayAnimation("fall");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("fall");
        }
    }

    void OnUpdate_JUMPING(float dt)
    {
        if (this.feet.IsOnGround())
        {
            this.EnterState(GameCharacterState.LANDING);
            return;
        }

        this.UpdatePlayerMovementLockedDirection(dt);
    }

    void OnLeave_JUMPING() { }

    void OnEnter_LANDING()
    {
        if (this.look_direction == LookDirection.RIGHT)
        {
            this.anim_controller.PlayAnimation("landing");
        }
        else
        {
            this.anim_controller.PlayAnimationFlipX("landing");
        }

        this.PlaySoundEffect(GameCharacterState.LANDING);
        // A footstep is layered with the landing sound as a one-shot, so it does not replace the
        // landing clip on the shared audio source.
        this.audio.PlayOneShot(this.WalkEffects[Random.Range(0, this.WalkEffects.Length)]);
    }

    void OnUpdate_LANDING(float dt)
    {
        if (this.anim_controller.IsAnimationComplete())
        {
            this.EnterState(GameCharacterState.IDLE);
        }
    }

    void OnLeave_LANDING() { }

    void OnEnter_GETTING_ON_LADDER()
    {
        this.anim_controller.PlayAnimation("getting_on_ladder");
        // Gravity stays off until leaving the ladder or being respawned; every exit path must
        // restore it.
        this.rigidbody.useGravity = false; // we are on the ladder, we are defying gravity
        this.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f); // stop all motion

        this.on_ladder_cooldown = min_time_in_air_for_ladder;

        // be forgiving, auto adjust x center so we can get on the ladder
        this.rigidbody.transform.position = new Vector3(CalcLadderCenterX(this.active_ladder),
                                                        this.transform.position.y,
                                                        this.transform.position.z);
    }

    void OnUpdate_GETTING_ON_LADDER(float dt)
    {
        // to cleanly transition between animations, lock the user in until both animations are finished
        on_ladder_cooldown -= dt;
        if (this.anim_controller.IsAnimationComplete() && on_ladder_cooldown < 0.0f)
        {
            this.EnterState(GameCharacterState.LADDER_IDLE);
        }
    }

    void OnLeave_GETTING_ON_LADDER()
    { }

    void OnEnter_LADDER_IDLE()
    {
        this.anim_controller.PlayAnimation("ladder_idle");
    }

    void OnUpdate_LADDER_IDLE(float dt)
    {
        // adjust positon
        this.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f); // stop all motion

        float vert = GameInput.GetVerticalMovement();

        // Any vertical input starts climbing; horizontal input only slides and turns, since
        // movement here isn't locked to the facing.
        if (vert > 0.0f || vert < 0.0f)
        {
            this.EnterState(GameCharacterState.CLIMBING_LADDER);
            return;
        }

        float horiz_mov = GameInput.GetHorizontalMovement();
        if (horiz_mov > 0.0f || horiz_mov < 0.0f)
        {
            // let the player turn in idle mode
            UpdatePlayerMovement(dt); 

            if (horiz_mov > 0.0f)
            {
                this.look_direction = LookDirection.RIGHT;
            }
            else
            {
                this.look_direction = LookDirection.LEFT;
            }
        }
    }

    void OnLeave_LADDER_IDLE()
    { }

    void OnEnter_CLIMBING_LADDER()
    {
        float vert = GameInput.GetVerticalMovement();
        // Zero vertical input picks the down animation, though this state is only entered with
        // nonzero input.
        if (vert > 0.0f)
        {
            this.anim_controller.PlayAnimation("ladder_up");
        }
        else
        {
            this.anim_controller.PlayAnimation("ladder_down");
        }

        this.currAnimationFrameID = this.anim_controller.GetActiveFrame();
    }

    void OnUpdate_CLIMBING_LADDER(float dt)
    {
        float vert = GameInput.GetVerticalMovement();

        // return to idle when we stop climbing
        if (vert == 0.0f)
        {
            this.EnterState(GameCharacterState.LADDER_IDLE);
            return;
        }

        // Lock movemvent in x directtion 
        this.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f); // stop all motion

        float magicOffsetToCenterOfLadderCollider = 0.3f;
        float vert_mov = GameInput.GetVerticalMovement();

        // filter movment up when we hit the top
        bool at_top = false;
        if (vert_mov > 0.0f)
        {            
            // Same top test as SetActiveLadder: upward motion stops once the character raised by
            // 0.3 is above the collider top, while downward motion is always allowed.
            if (this.transform.position.y + magicOffsetToCenterOfLadderCollider >
            (this.active_ladder.transform.position.y + this.active_ladder.transform.GetComponent<BoxCollider>().size.y / 2.0f))
            {
                at_top = true;
            }
        }

        // apply the climb motion
        if (!at_top)
        {
            Vector3 pos = Vector3.up * GameCharacter.ladder_speed_vertical * dt* vert_mov;
            this.transform.Translate(pos);
        }

        // animation must be running, detect find each step to play sounds
        int activeFrame = this.anim_controller.GetActiveFrame();

        if (this.currAnimationFrameID != activeFrame)
        {
            for (int i = 0; i < this.ClimbinEffectFrames.Length; ++i)
            {
                if (activeFrame == this.ClimbinEffectFrames[i])
                {
                    this.PlaySoundEffect(GameCharacterState.CLIMBING_LADDER);
                    break;
                }
            }
        }

        this.currAnimationFrameID = activeFrame;
    }

    void OnLeave_CLIMBING_LADDER()
    { }

    void OnEnter_GETTING_OFF_LADDER()
    {
        this.rigidbody.useGravity = true; // we are off the ladder, restore gravity
        // Enters RUNNING directly, which needs the animation for the current facing.
        this.EnterState(GameCharacterState.RUNNING); // lets assume we getin running
    }

    void OnUpdate_GETTING_OFF_LADDER(float dt)
    { }

    void OnLeave_GETTING_OFF_LADDER()
    { }


    void OnEnter_START_CAUGHT()
    {
        // Cleared so the ladder can't be reused during the respawn; SetActiveLadder also refuses
        // while caught.
        this.active_ladder = null;
        this.anim_controller.PlayAnimation("caught");

        // fade out the screen
        GameObject.Find("2DCamera").GetComponent<FullscreenFading>().StartFade(new Color(0.0f, 0.0f, 0.0f, 1.0f), 2.0f);

        caught_time = 0.0f;
    }

    void OnUpdate_START_CAUGHT( float dt )
    {
        caught_time += dt;

        // transition when the animation is done and TV is static
        if (this.anim_controller.IsAnimationComplete() && caught_time > 3.5f)
        {
            this.active_ladder = null;
            this.rigidbody.useGravity = true; // in case we were caught on a ladder, restore gravity
            this.EnterState(GameCharacterState.END_CAUGHT);
        }
    }
    void OnLeave_START_CAUGHT()
    { }

    void OnEnter_END_CAUGHT()
    {
        // move to best checkpoint
        this.transform.position = new Vector3(this.active_checkpoint.transform.position.x,
                                              this.active_checkpoint.transform.position.y,
                                              this.transform.position.z);

        this.caught_time = 0.0f;
        this.rigidbody.useGravity = true;
    }

    void OnUpdate_END_CAUGHT( float dt )
    {
        caught_time += dt;

        if (caught_time > 0.5f)
        {
            this.EnterState(GameCharacterState.IDLE);
            // Fade back in after 0.5 s at the checkpoint, giving physics time to settle before the
            // view shows.
            GameObject.Find("2DCamera").GetComponent<FullscreenFading>().StartFade(new Color(0.0f, 0.0f, 0.0f, 0.0f), 1.0f);
        }
    }

    void OnLeave_END_CAUGHT()
    {
        // interupt the respawn message
        this.game_resumed_obj.animation.Play();
    }

    void OnEnter_CREDITS()
    {
        this.anim_controller.PlayAnimation("idle");
    }

    void OnUpdate_CREDITS(float dt)
    {

    }

    void OnLeave_CREDITS()
    { }
}
