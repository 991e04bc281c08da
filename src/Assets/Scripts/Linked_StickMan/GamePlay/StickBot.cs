/*
 * Drives a computer-controlled stickman that, once it has touched something, periodically decides
 * at random whether to hook onto the nearest node under its parent NodeContainer or let go. When
 * it hooks on, it pulls itself briefly toward that node and draws a rope to it through
 * RopeController. Update runs the decision timer, then the cling pull, then the sprite choice,
 * every frame. Touching a path_destroy trigger releases the node, freezes and hides the bot and
 * schedules a respawn at its start position, where it stays idle until its next collision. A
 * shared WINNING state freezes the body in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StickBot : MonoBehaviour
{
    private NodeContainer mNodeContainer;
    /// <summary>
    /// Looked up from the parent hierarchy on first use and cached; FindAllTarget reads its direct
    /// children.
    /// </summary>
    private NodeContainer _NodeContainer
    {
        get
        {
            if (mNodeContainer == null)
            {
                mNodeContainer = gameObject.GetComponentInParent<NodeContainer>();
            }
            return mNodeContainer;
        }
    }
    private StickmanSprites mStickmanSprite;
    /// <summary>
    /// Like the other cached getters here, this fetches the component from this GameObject on first
    /// access and reuses it; if the component is missing the field stays null and the lookup
    /// repeats on the next access.
    /// </summary>
    private StickmanSprites _StickmanSprites
    {
        get
        {
            if (mStickmanSprite == null)
            {
                mStickmanSprite = gameObject.GetComponent<StickmanSprites>();
            }
            return mStickmanSprite;
        }
    }
    private RopeController mRopeController;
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
    /// Index-aligned with distances: slot i of distances holds the last measured distance to
    /// nodes[i], refreshed by FindNode.
    /// </summary>
    List<GameObject> nodes = new List<GameObject>();
    List<float> distances = new List<float>();
    private Vector3 startPos;
    /// <summary>
    /// Node the bot is attached to, or null when free; ChangeSprite and ClearConnect both branch on
    /// it.
    /// </summary>
    private GameObject ropeHead;
    /// <summary>
    /// isStart gates the decision loop and is switched on by the first collision; isClinging drives
    /// the pull in OnClinging.
    /// </summary>
    private bool isStart, isFaceRight, isClinging;
    private SKIN_GROUP botGroup;

    /// <summary>
    /// clingSpeed is in world units per second; at 60 frames per second, 2 moves the bot about
    /// 0.033 units per frame.
    /// </summary>
    private float clingDuration = 0.2f, clingSpeed = 2f;
    /// <summary>
    /// Passed to NodeController.ClearConnect when this bot releases its node.
    /// </summary>
    public int jointIndex;
    /// <summary>
    /// AutoFlipFace reschedules itself, so this single call keeps the facing check running for the
    /// bot's lifetime; the event subscription is undone in OnDestroy so the static event keeps no
    /// reference to a destroyed bot.
    /// </summary>
    void Start()
    {
        StartSetting();
        FindAllTarget();
        AutoFlipFace();
        GenericDelegate<STICKMAN_STATE>.TheEvent += CompleteBody;
    }
    void OnDestroy()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent -= CompleteBody;
    }
    void Update()
    {
        OperationMachine();
        OnClinging();
        ChangeSprite();
    }

    /// <summary>
    /// Only WINNING matters here; every other state raised on the shared event is ignored.
    /// </summary>
    private void CompleteBody(STICKMAN_STATE theparam)
    {
        if (theparam != STICKMAN_STATE.WINNING)
            return;
        _Body.bodyType = RigidbodyType2D.Static;
    }
    /// <summary>
    /// Stores the respawn point and picks a random skin: the group index is drawn from [0, category
    /// count) and the skin index from [0, that group's character count), both upper bounds
    /// exclusive.
    /// </summary>
    private void StartSetting()
    {
        startPos = transform.position;
        var groupIndex = Random.Range(0, GenericSingleton<CharactersManager>.Instance.catergories.Length);
        var skinIndex = Random.Range(0, GenericSingleton<CharactersManager>.Instance.catergories[groupIndex].characters.Length);
        _StickmanSprites.SpriteSetup(GenericSingleton<CharactersManager>.Instance.catergories[groupIndex].thisGroup, skinIndex);
    }
    /// <summary>
    /// Called through DelayReborn; puts the bot back at startPos, upright and dynamic, with
    /// collider and sprite restored. isStart stays false, so the bot does nothing until
    /// OnCollisionEnter2D fires.
    /// </summary>
    private void RestoreSetting()
    {
        transform.position = startPos;
        transform.rotation = Quaternion.identity;
        _Body.bodyType = RigidbodyType2D.Dynamic;
        _Collider.enabled = true;
        transform.rotation = Quaternion.identity;
        _StickmanSprites.RebornSprite();
        _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.START);
    }
    // Xử lý trạng thái tử trận.
    private void Death()
    {
        // A static body and disabled collider keep the hidden bot from moving or touching
        // anything, and clearing isStart halts OperationMachine until respawn.
        _Body.bodyType = RigidbodyType2D.Static;
        isStart = false;
        _Collider.enabled = false;
        _StickmanSprites.ClearSprite();
        // The respawn waits botRebornTime seconds and is found by name through Invoke, so
        // DelayReborn must keep that exact name.
        Invoke("DelayReborn", GenericSingleton<GameRemote>.Instance.botRebornTime);
        // Hiển thị hiệu ứng lên màn hình.
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(new EffectsEvents.CallEffects
        {
            type = EFFECT_TYPE.FX_DEATH,
            position = transform.position,
            rotation = Quaternion.identity
        });
    }
    private void DelayReborn()
    {
        RestoreSetting();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The node is released before Death runs, so no node stays holding the body of a hidden
        // bot.
        if (other.CompareTag("path_destroy"))
        {
            ClearConnect(); // Clear khởi float khi Bot chết.
            Death();
        }
    }
    /// <summary>
    /// Any collision resets the bot to rolling and drops its rope; after spawn or respawn, the
    /// first collision also switches the decision loop on.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        // Thay đổi trạng thái Bot khi chạm đất.
        _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.ROLLING);
        // Bot này hủy rope khi rơi xuống đất.
        ClearConnect();
        if (!isStart)
        {
            isStart = true;
        }
    }
    /// <summary>
    /// Collects direct children of the parent NodeContainer tagged node_joint and reserves a zero
    /// distance slot for each; it runs only from Start, so nodes added later are never considered.
    /// </summary>
    private void FindAllTarget()
    {
        // Tìm Node để Bot có thể kết nối.
        for (int i = 0; i < _NodeContainer.transform.childCount; i++)
        {
            if (_NodeContainer.transform.GetChild(i).CompareTag("node_joint"))
            {
                var node = _NodeContainer.transform.GetChild(i).GetComponent<NodeController>();
                if (!nodes.Contains(node.gameObject))
                {
                    nodes.Add(node.gameObject);
                }
                distances.Add(0);
            }
        }
    }

    /// <summary>
    /// Seconds left until the next decision; because it starts at zero, the first decision happens
    /// on the first frame after isStart becomes true.
    /// </summary>
    private float curThinkTime;
    private void OperationMachine()
    {
        if (isStart)
        {
            if (curThinkTime > 0)
            {
                curThinkTime -= Time.deltaTime;
            }
            else
            {
                // Random đầu vào của trí tuệ nhân tạo.
                float rand = Random.Range(0, 3);
                // Xử lý logic Bot quyết định sẽ ăn Node.
                if (rand > 1.5f)
                {
                    // Random.Range with int arguments returns 0, 1 or 2, so only 2 passes the 1.5
                    // test: a one-in-three chance to look for a node, otherwise any current rope
                    // is dropped.
                    FindNode();
                }
                else
                {
                    ClearConnect();  // Bot quyết định không ăn Node trong Range.
                }
                // The next decision waits botThinkTime seconds; a value of 0.5, for example, gives
                // about two decisions per second.
                curThinkTime = GenericSingleton<GameRemote>.Instance.botThinkTime;
            }
        }
    }
    /// <summary>
    /// Refreshes every distance, then handles the node that equals the current minimum if it lies
    /// within botRangeSwing. With no node held it attaches to that one; it then starts a cling and
    /// draws the rope, unless the bot sits exactly on the held node, in which case it lets go.
    /// </summary>
    private void FindNode()
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            distances[i] = Vector2.Distance(transform.position, nodes[i].transform.position);
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            NodeController node = nodes[i].GetComponent<NodeController>();
            var num = distances[i];
            // The minimum is re-read on each pass; once a match zeroes its slot, later nodes match
            // only at distance zero, so normally one node is handled per call.
            var min = distances.Min();
            if (num == min)
            {

                if (num <= GenericSingleton<GameRemote>.Instance.botRangeSwing)
                {
                    if (ropeHead == null)
                    {
                        ropeHead = node.gameObject;
                        node.ConnectBody(STICKMAN_BODY.BOT, _Body);
                    }
                    distances[i] = 0;
                    // Exact position equality: being precisely on the held node releases the
                    // connection instead of pulling further.
                    if (transform.position != ropeHead.transform.position)
                    {
                        isClinging = true;
                        _RopeController.MakeRopeRect(node.transform);
                    }
                    else
                    {
                        ClearConnect();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Releases the held node if there is one, then clears the rope in every case, so calling it
    /// while free only clears the rope.
    /// </summary>
    private void ClearConnect()
    {
        if (ropeHead != null)
        {
            NodeController ropeHeadController = ropeHead.GetComponent<NodeController>();
            ropeHeadController.ClearConnect(STICKMAN_BODY.BOT, jointIndex);
            ropeHead = null;
        }
        _RopeController.ClearRope();  // Xóa dây Rope của Bot.
    }
    /// <summary>
    /// Each frame of clinging moves the bot toward ropeHead and queues another StopCling; the first
    /// queued call clears isClinging about clingDuration seconds after the pull began.
    /// </summary>
    private void OnClinging()
    {
        if (isClinging && ropeHead != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, ropeHead.transform.position, clingSpeed * Time.deltaTime);
            Invoke("StopCling", clingDuration);
        }
    }
    private void StopCling()
    {
        isClinging = false;
    }
    /// <summary>
    /// Picks the sprite every frame: a held node with horizontal speed gives SWINGING and one at
    /// rest gives NOTSWING, while a free bot shows ROLLING once started and START before.
    /// </summary>
    private void ChangeSprite()
    {
        if (ropeHead != null)
        {
            if (_Body.velocity.x != 0)
            {
                _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.SWINGING);
            }
            else
            {
                _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.NOTSWING);
            }
        }
        else
        {
            if (isStart)
            {
                _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.ROLLING);
            }
            else
            {
                _StickmanSprites.ChangeSprite(STICKMAN_SPRITE.START);
            }
        }
    }
    /// <summary>
    /// Flips when the flag is true while moving right, or false while moving left; after one flip
    /// the second check cannot fire in the same call because the velocity sign is opposite.
    /// Reschedules itself every progressTime seconds.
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
        Invoke("AutoFlipFace", GenericSingleton<GameRemote>.Instance.progressTime);
    }
    /// <summary>
    /// Mirrors the sprite by negating the x scale and keeps isFaceRight in step with it.
    /// </summary>
    private void FlipFace()
    {
        isFaceRight = !isFaceRight;
        Vector3 curScale = transform.localScale;
        curScale.x *= -1;
        transform.localScale = curScale;
    }
}
