/*
 * Controls the player stickman: each frame it highlights the nearest node in range, and pressing
 * fire or space raises SWINGING, attaches to the nearest node and draws a rope, while releasing
 * raises NORMAL and drops the rope. States travel on the shared STICKMAN_STATE event, which this
 * class both raises and handles. DYING clears the character and respawns it after one second;
 * WINNING stops input, slows time and drifts the body sideways before freezing it. The sprite
 * follows the equipped skin data in CharactersManager, and trigger contacts handle death zones and
 * coin boxes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public enum STICKMAN_SKIN
{
    Bunker,
    BattleBandit,
    RangedSrongman,
    Expeditioner,
    Warlord,
    MeleeSrongman,
    BusyBody,
    Criminal,
}
public class StickmanController : MonoBehaviour
{
    private StickmanSprites mStickmanSprites;
    /// <summary>
    /// Like the other cached getters here, this fetches the component from this GameObject on first
    /// access and repeats the lookup while the result is null.
    /// </summary>
    private StickmanSprites _StickmanSprites
    {
        get
        {
            if (mStickmanSprites == null)
            {
                mStickmanSprites = gameObject.GetComponent<StickmanSprites>();
            }
            return mStickmanSprites;
        }
    }

    private Collider2D mCollider;
    private Collider2D _Collider
    {
        get
        {
            if (mCollider == null)
            {
                mCollider = gameObject.GetComponent<Collider2D>();
            }
            return mCollider;
        }
    }

    private Rigidbody2D mBody;
    private Rigidbody2D _Body
    {
        get
        {
            if (mBody == null)
            {
                mBody = gameObject.GetComponent<Rigidbody2D>();
            }
            return mBody;
        }
    }

    private RopeController mRopeController;
    private RopeController _RopeController
    {
        get
        {
            if (mRopeController == null)
            {
                mRopeController = gameObject.GetComponent<RopeController>();
            }
            return mRopeController;
        }
    }
    /// <summary>
    /// Transform the player is pulled toward during a cling; GetClingTarget sets it only when empty
    /// and StopCling clears it.
    /// </summary>
    private Transform targetToCling;
    /// <summary>
    /// isComplete switches OnHooking from node search and input to ControlBody once WINNING
    /// arrives.
    /// </summary>
    private bool isClinging, isFaceRight, isComplete;
    /// <summary>
    /// Only the y part of dragDirection is used; it is set to +1 or -1 on WINNING.
    /// </summary>
    private Vector3 startPosition, dragDirection;
    /// <summary>
    /// nodes and distances are index-aligned, so distances[i] is the last measured distance to
    /// nodes[i].
    /// </summary>
    private int nodeCount;
    /// <summary>
    /// Public so they can be set per instance; clingSpeed is in world units per second.
    /// </summary>
    public float clingDuration = 0.2f, clingSpeed = 4f;
    private List<GameObject> nodes = new List<GameObject>();
    private List<float> distances = new List<float>();
    /// <summary>
    /// Records the respawn point, applies the equipped skin and gathers nodes, then subscribes to
    /// the shared events, whose handlers are removed in OnDestroy.
    /// </summary>
    private void OnEnable()
    {
        startPosition = transform.position;
        CreateSprite();
        CountNodeNumber();

        GenericDelegate<STICKMAN_STATE>.TheEvent += OnAbilityControl;
        GenericDelegate<StickmanEvents.StickmanEquipt>.TheEvent += ChangeSprite;
        GenericDelegate<UiEvents.CharacterClearSprite>.TheEvent += ClearSprite;
    }
    private void OnDestroy()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent -= OnAbilityControl;
        GenericDelegate<StickmanEvents.StickmanEquipt>.TheEvent -= ChangeSprite;
        GenericDelegate<UiEvents.CharacterClearSprite>.TheEvent -= ClearSprite;
    }
    void Update()
    {
        OnHooking();
    }
    // Điều khiển nhân vật khi hoàn thành đích đến.
    private void ControlBody()
    {
        // The target sits 10 units right of the current x at height dragDirection.y * 10, so x
        // keeps advancing while y heads for +10 or -10; from (3, 2) with direction 1 the target is
        // (13, 10). Speed is slowTime units per second.
        transform.position = Vector3.MoveTowards(transform.position, new Vector2(transform.position.x + 10, dragDirection.y * 10), GenericSingleton<GameRemote>.Instance.slowTime * Time.deltaTime);
    }

    // Xóa sprite khi Skin equipt.
    private void ClearSprite(UiEvents.CharacterClearSprite eventparam)
    {
        if (eventparam.isClear)
        {
            _StickmanSprites.ClearSprite();   // Clear sprite Player trước khi thiết lập.
        }
    }
    // Tạo sprite khi đã chọn equipt.
    private void CreateSprite()
    {
        // Matches owned entries to the equipped group by comparing enum names as strings; each
        // match applies that entry's equipped skin index, so several matches leave the last one
        // applied and no match sets up no sprite.
        for (int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i++)
        {
            if (GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()))
            {
                _StickmanSprites.SpriteSetup(GenericSingleton<CharactersManager>.Instance.data.equiptedGroup, GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted);
            }
        }
    }

    // Runtime change sprite.
    private void ChangeSprite(StickmanEvents.StickmanEquipt eventParam)
    {
        // Falls back to skin 0 when no owned entry matches the equipped group; unlike
        // CreateSprite, this always calls SpriteSetup exactly once, using the last match.
        int equipt = 0;
        for (int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i++)
        {
            if (GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()))
            {
                equipt = GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted;
            }
        }
        _StickmanSprites.SpriteSetup(GenericSingleton<CharactersManager>.Instance.data.equiptedGroup, equipt);
    }
    /// <summary>
    /// Runs for states raised by any sender, including those this class raises itself; REGEN and
    /// any other value fall through with no action.
    /// </summary>
    private void OnAbilityControl(STICKMAN_STATE theparam)
    {
        switch (theparam)
        {
            // NORMAL and SWINGING only toggle isClinging; an actual pull also needs a target from
            // GetClingTarget.
            case STICKMAN_STATE.NORMAL:
                isClinging = false;
                break;
            case STICKMAN_STATE.SWINGING:
                isClinging = true;
                break;
            case STICKMAN_STATE.DYING:
                GenericSingleton<SoundManager>.Instance.PlaySfxDie();
                _StickmanSprites.ClearSprite();
                _RopeController.ClearRope();
                // Requests the native call with SDKIndex constant 3; SDKManager ignores the
                // request while its 40-second cooldown runs.
                SDKManager.Instance.Native(SDKIndex.FengkuangzhizhurenIndex);
                // RegenCharacter is found by name and runs one second later.
                Invoke("RegenCharacter", 1f);
                GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(new EffectsEvents.CallEffects
                {
                    type = EFFECT_TYPE.FX_DEATH,
                    position = transform.position,
                    rotation = Quaternion.identity
                });
                break;
            case STICKMAN_STATE.WINNING:
                _Collider.enabled = false;
                // Ngắt kết nối.
                _RopeController.ClearRope();
                // From here on, OnHooking stops reading input and calls ControlBody each frame.
                isComplete = true;
                GenericSingleton<GameRemote>.Instance.SlowMotionTime();
                // A rising body drifts upward; any other vertical speed, zero included, drifts
                // downward.
                if (_Body.velocity.y > 0)
                {
                    dragDirection.y = 1;
                }
                else
                {
                    dragDirection.y = -1;
                }
                transform.rotation = Quaternion.identity;
                // The body stays dynamic for half a second before DelayStatic freezes it;
                // ControlBody keeps moving the transform afterwards because it sets the position
                // directly.
                Invoke("DelayStatic", 0.5f);
                break;
        }
    }
    private void DelayStatic()
    {
        _Body.bodyType = RigidbodyType2D.Static;
        // Hiển thị hiệu ứng victory khi hoàn thành đích.
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(new EffectsEvents.CallEffects
        {
            type = EFFECT_TYPE.FX_VICTORY,
            position = transform.position,
            rotation = Quaternion.identity
        });
    }
    /// <summary>
    /// Uses minGravity while moving up and maxGravity otherwise; it is called every frame from
    /// OnHooking, so it stops once WINNING is received.
    /// </summary>
    private void GravityControl()
    {
        if (_Body.velocity.y > 0)
        {
            _Body.gravityScale = GenericSingleton<GameRemote>.Instance.minGravity;
        }
        else
        {
            _Body.gravityScale = GenericSingleton<GameRemote>.Instance.maxGravity;
        }
    }
    /// <summary>
    /// Also invoked by name from the DYING case; restores position, sprite, collider and physics,
    /// then raises REGEN so other listeners can reset.
    /// </summary>
    public void RegenCharacter()
    {
        transform.position = startPosition;
        _StickmanSprites.RebornSprite();
        _Collider.enabled = true;
        _Body.bodyType = RigidbodyType2D.Dynamic;
        transform.rotation = Quaternion.identity;
        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.REGEN);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("path_destroy"))
        {
            // Raising DYING first runs every listener, including this class's own handler that
            // schedules the respawn, before the collider and body are frozen here.
            GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.DYING);
            _Collider.enabled = false;
            _Body.bodyType = RigidbodyType2D.Static;
        }
        else if (other.gameObject.CompareTag("coin_box"))
        {
            // The box is deactivated at once, so it cannot be counted twice.
            other.gameObject.SetActive(false);
            GenericSingleton<TreasureManager>.Instance.TakenCollectedBox(1);
            // The collection tutorial step fires only until the tutorial records isCollected.
            if (!GenericSingleton<TutsManager>.Instance.tutorials.isCollected)
            {
                GenericSingleton<TutsManager>.Instance.CollectedTut();
            }
            GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(new EffectsEvents.CallEffects
            {
                position = transform.position,
                rotation = Quaternion.identity,
                type = EFFECT_TYPE.FX_COLLECTED
            });
            GenericSingleton<SoundManager>.Instance.PlaySfxCollected();
        }
    }

    /// <summary>
    /// Same flip rule as the bot but without rescheduling, since OnHooking calls it every frame
    /// until WINNING.
    /// </summary>
    private void AutoFlipFace()
    {
        if (isFaceRight)
        {
            if (_Body.velocity.x > 0)
            {
                FlipFace();
            }
        }
        if (!isFaceRight)
        {
            if (_Body.velocity.x < 0)
            {
                FlipFace();
            }
        }
    }

    private void FlipFace()
    {
        isFaceRight = !isFaceRight;
        Vector3 curScale = transform.localScale;
        curScale.x *= -1;
        transform.localScale = curScale;
    }

    /// <summary>
    /// Keeps the first target until StopCling clears it, so presses during a cling do not retarget.
    /// </summary>
    private void GetClingTarget(Transform transParam)
    {
        if (targetToCling == null)
        {
            targetToCling = transParam.transform;
            isClinging = true;
        }
    }
    /// <summary>
    /// Every frame of clinging queues another StopCling; the first one clears both target and flag
    /// about clingDuration seconds after the pull began.
    /// </summary>
    private void OnClinging()
    {
        if (isClinging && targetToCling != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetToCling.position, clingSpeed * Time.deltaTime);
            Invoke("StopCling", clingDuration);
        }
    }
    private void StopCling()
    {
        targetToCling = null;
        isClinging = false;
    }
    /// <summary>
    /// Reads direct children of the NodeContainer singleton tagged node_joint and adds a zero
    /// distance per node, keeping the two lists aligned.
    /// </summary>
    private void CountNodeNumber()
    {
        for (int i = 0; i < GenericSingleton<NodeContainer>.Instance.transform.childCount; i++)
        {
            if (GenericSingleton<NodeContainer>.Instance.transform.GetChild(i).tag.Equals("node_joint"))
            {
                nodeCount++;
                distances.Add(0);
                nodes.Add(GenericSingleton<NodeContainer>.Instance.transform.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Per-frame driver: before completion it runs node search and input, after completion the
    /// drift; the cling movement and the camera pull run in both cases.
    /// </summary>
    private void OnHooking()
    {
        // Điều khiển quỹ đạo bay khi chưa qua đích.
        if (!isComplete)
        {
            AutoFindTarget();
        }
        // Điều khiển quỹ đạo bay khi đã qua đích.
        else
        {
            ControlBody();
        }
        OnClinging();
        // Cập nhật camera theo phương x.
        GenericSingleton<MainCamera>.Instance.PullCamera(transform);
    }
    // Xử lý xung chỉ đạo.
    private void AutoFindTarget()
    {
        // With no nodes, the search and input are skipped, but gravity and facing still update.
        if (nodes.Count > 0)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                distances[i] = Vector2.Distance(nodes[i].transform.position, transform.position);
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                // Tính khoảng cách giữa node và player.
                var num = Vector2.Distance(nodes[i].transform.position, transform.position);
                distances[i] = num;
                NodeController node = nodes[i].GetComponent<NodeController>();
                // The minimum is recomputed after node i's slot is refreshed, so the comparison
                // uses the latest distance for that node.
                var min = distances.Min();
                // Gán Node gần nhất có thể kết nối đến.
                if (num == min && num <= GenericSingleton<GameRemote>.Instance.nodeActiveRange)
                {
                    // Only the nearest node within nodeActiveRange is highlighted; the range does
                    // not limit the connection below, which needs only num == min.
                    node.ChangeSwingAnim(true);
                }
                else
                {
                    node.ChangeSwingAnim(false);
                }
                if (!GenericSingleton<GameRemote>.Instance.isPause && !isComplete)
                {
                    // Nhận xung chỉ đạo mũi tên.     
                    if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Space))
                    {
                        // The press check sits inside the node loop, so on the frame of a press
                        // SWINGING is raised once per node, and only the node equal to the minimum
                        // is connected.
                        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.SWINGING);
                        if (num == min)
                        {
                            GetClingTarget(node.transform);

                            node.ConnectBody(STICKMAN_BODY.PLAYER, _Body);
                            _RopeController.MakeRopeRect(node.transform);
                            GenericSingleton<SoundManager>.Instance.PlaySfxSwinging();
                        }
                    }

                    // Bỏ xung chỉ đạo mũi tên.
                    if (Input.GetButtonUp("Fire1") || Input.GetKeyUp(KeyCode.Space))
                    {
                        // Zeroing every distance makes the minimum 0 for the rest of this frame's
                        // loop, so no later node is highlighted or connected on the release frame.
                        GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.NORMAL);
                        for (int j = 0; j < distances.Count; j++)
                        {
                            distances[j] = 0;
                        }
                        _RopeController.ClearRope();
                    }
                }
            }
        }
        GravityControl();
        // Tự động lật ngược góc nhìn theo vận tốc.
        AutoFlipFace();
    }
}
