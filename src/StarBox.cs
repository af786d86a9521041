/*
 * Physics block carrying a tinted star. When it stays one second in a deliver zone of its own
 * type, or under a laser, it pops once, tells its LevelMap and plays pop effects. Update runs that
 * countdown through the isStay, timer and laser flags, which the trigger and laser callbacks set.
 * Underwater triggers change the body's drag and gravity by material. Destroy and DelayDestroy
 * play a themed explosion before hiding the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarBox : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    [SerializeField]
    protected SpriteRenderer starSR;
    Transform starTransform;

    [SerializeField]
    Animator ani;

    [SerializeField]
    public BlockType type;

    public LevelMap selectedLevelMap;

    Polygon.ColliderType colliderType;

    [SerializeField]
    BlockMaterial mat = BlockMaterial.Plastic;

    public Material material;

    Color mainColor;

    /// <summary>
    /// timer counts down the one-second stay before a pop; laserTimer is refreshed by every laser
    /// hit and runs out 0.1 s after the last one.
    /// </summary>
    float timer;
    float laserTimer;
    bool isStay = false;
    bool isDestroyed = false;

    bool isHittedByLaser = false;


    void Start()
    {
        starTransform = starSR.transform;
        rigidbody = GetComponent<Rigidbody2D>();
        Initialize();
        // At level 505 and above the body is kept out of the simulation for 0.3 s until Wake turns
        // it back on; Invoke finds Wake by its name.
        if (GameController.Instance.selectedLevelData.level >= 505)
        {
            rigidbody.simulated = false;
            Invoke("Wake", 0.3f);
        }
    }

    void Wake()
    {
        rigidbody.simulated = true;
    }

    /// <summary>
    /// Builds a mesh from the polygon of this object's own collider, then gives the serialized
    /// material to the MeshRenderer, which must be on the same object.
    /// </summary>
    public virtual void Initialize()
    {
        colliderType = Polygon.GetColliderType(gameObject);
        List<Vector2> _points = Polygon.GetListFromCollider(gameObject);

        PolygonGenerator2D.GenerateMesh(this.gameObject, Polygon.CreateFromCollider(gameObject), new Vector2(1, 1), Vector2.zero);

        var meshrenderer = GetComponent<MeshRenderer>();
        meshrenderer.material = material;
    }

    public virtual void SetUp(LevelMap levelMap, Color c)
    {
        selectedLevelMap = levelMap;

        // Non-normal types take their color from themeMaterials at the enum value minus one, e.g.
        // a type with value 2 uses themeMaterials[1]; normal blocks keep the passed-in color.
        if (type != BlockType.normal)
        {
            c = Controller.Instance.themeMaterials[(int)type - 1].color;
        }


        starSR.color = c;
    }

    void Update()
    {
        if (isDestroyed)
            return;

        // While isStay holds, timer drains by frame time and keeps the Stay flag on; at zero the
        // star pops once, because Pop sets isDestroyed and the guard above stops later frames.
        if (isStay)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                ani.SetBool("Stay", isStay);
            }
            else
            {
                Pop();
                isStay = false;
            }
        }

        // Laser contact lasts only while HitByLaser keeps being called; 0.1 s without a call
        // clears both states and the Stay flag, and the next hit restarts the countdown from 1 s.
        if (isHittedByLaser)
        {
            if (laserTimer > 0.0f) laserTimer -= Time.deltaTime;
            else
            {
                isHittedByLaser = false;
                isStay = false;
                ani.SetBool("Stay", isStay);
            }
        }
    }

    /// <summary>
    /// Marks the box destroyed before telling the level map; effect errors are swallowed so the Pop
    /// trigger still fires.
    /// </summary>
    void Pop()
    {
        SoundManager.Instance.PlaySFX(SFX.pop, 0.45f);
        isDestroyed = true;
        selectedLevelMap.OnStarBoxDestroyed(this);

        try
        {
            EffectManager.Instance.GetEffect(EffectType.StarPopUp).Active(this.transform.position, this.starSR.color);
            EffectManager.Instance.GetEffect(EffectType.Explode).Active(this.transform.position);
        }
        catch { }

        ani.SetTrigger("Pop");
    }

    /// <summary>
    /// Waits 0.1 s before DelayDestroy, which Invoke looks up by name.
    /// </summary>
    public void Destroy()
    {
        Invoke("DelayDestroy", 0.1f);
    }

    public void DelayDestroy()
    {
        Color c;
        if (this.type == BlockType.normal)
        {
            // The theme index is the chapter of the selected level by integer division, e.g. with
            // 20 levels per chapter level 45 gives (45 - 1) / 20 = 2.
            int targetTheme = 0;
            targetTheme = (PrefInfo.GetSelectedLevel(GameController.Instance.selectedLevelData.mode) - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);

            c = Controller.Instance.themeMaterials[targetTheme].color;
        }
        else
        {
            c = Controller.Instance.themeMaterials[(int)this.type - 1].color;
        }
        try
        {
            EffectManager.Instance.GetEffect(EffectType.Explode).Active(this.transform.position, c);
        }
        catch { }

        SoundManager.Instance.PlaySFX(SFX.destroy, 0.45f);
        Deactive();
    }

    /// <summary>
    /// Hides the object rather than destroying it, so Active can show it again.
    /// </summary>
    public void Deactive()
    {
        gameObject.active = false;
    }

    public void Active()
    {
        gameObject.active = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The DeliverZone is looked up on the collider or its parents; only a matching type starts
        // the countdown, and entering again resets it to 1 s.
        if (collision.CompareTag("DeliverZone"))
        {
            if (collision.GetComponentInParent<DeliverZone>().type == this.type)
            {
                isStay = true;
                timer = 1f;
            }
        }
        else if (collision.CompareTag("Underwater"))
        {
            Watered();
        }
    }

    public void HitByLaser(Laser laser)
    {
        isStay = true;
        // timer is reset only on the first hit of a contact, so steady laser hits do not keep
        // restarting the one-second countdown.
        if (!isHittedByLaser) timer = 1f;
        isHittedByLaser = true;
        laserTimer = 0.1f;
    }

    /// <summary>
    /// Clears stay and the animator flag but leaves isHittedByLaser set, so the laser state still
    /// runs out through laserTimer in Update.
    /// </summary>
    public void ExitLaser()
    {
        isStay = false;
        ani.SetBool("Stay", isStay);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("DeliverZone"))
        {
            if (collision.GetComponentInParent<DeliverZone>().type == this.type)
            {
                isStay = false;
                ani.SetBool("Stay", isStay);
            }
        }
        else if (collision.CompareTag("Underwater"))
        {
            ExitWater();
        }
    }

    /// <summary>
    /// Restores the values used outside water: no drag, 0.05 angular drag and normal gravity.
    /// </summary>
    public void ExitWater()
    {
        rigidbody.drag = 0.0f;
        rigidbody.angularDrag = 0.05f;
        rigidbody.gravityScale = 1.0f;
    }

    public void Watered()
    {
        // Plastic hangs with gravity off, wood rises with negated gravity, and metal keeps sinking
        // under heavier drag; any other material leaves the body as it is.
        switch (mat)
        {
            case BlockMaterial.Plastic:
                rigidbody.drag = 3.0f;
                rigidbody.angularDrag = 0.1f;
                rigidbody.gravityScale = 0.0f;
                break;
            case BlockMaterial.Wood:
                rigidbody.drag = 3.0f;
                rigidbody.angularDrag = 0.1f;
                rigidbody.gravityScale = -1.0f;
                break;
            case BlockMaterial.Metal:
                rigidbody.drag = 4.0f;
                rigidbody.angularDrag = 0.1f;
                rigidbody.gravityScale = 1.0f;
                break;
        }
    }
}
