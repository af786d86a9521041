/*
 * Sets up a sliceable physics block for the current level: optional delayed simulation, custom
 * gravity direction, a theme colour and Slicer2D initialisation in Awake. FixedUpdate applies the
 * custom gravity each physics step. Triggers tagged "Underwater" switch drag and gravity by
 * material and restore them on exit. Destroy plays an explosion effect and sound in the block's
 * colour after a short delay, then deactivates the object, which is also how collectors remove
 * blocks.
 */
using UnityEngine;
using UnityExtensions;

public class Block : MonoBehaviour
{
    public BlockType type;
    public bool isEffectByCustomGravity = false;
    public bool isCutable = true;

    [HideInInspector]
    public Rigidbody2D rigidbody;

    private enum GravityType { Up, Down, Left, Right }


    [SerializeField]
    private GravityType gravityType = GravityType.Down;

    private Transform _transform;

    [SerializeField]
    private GameObject floatIcon;

    private Vector3 newGravity;


    [SerializeField]
    private BlockMaterial material = BlockMaterial.Plastic;


    private Transform floatIconTransform;



    private Vector3 floatVector;
    SpriteRenderer sr;
    private void Awake()
    {
        _transform = transform;
        rigidbody = GetComponent<Rigidbody2D>();

        // For levels 505 and above the body starts unsimulated and Wake turns simulation on 0.3
        // seconds later.
        if (GameController.Instance.selectedLevelData.level >= 505)
        {
            rigidbody.simulated = false;
            Invoke("Wake", 0.3f);
        }

        // Indexed by the GravityType order Up, Down, Left, Right, each vector having magnitude
        // 9.81.
        Vector3[] gravityDirection = new Vector3[4] { new Vector3(0, 9.81f), new Vector3(0, -9.81f), new Vector3(-9.81f, 0), new Vector3(9.81f, 0) };
       
        // Any direction other than Down turns off built-in gravity (scale 0) and lets FixedUpdate
        // push the body along newGravity instead.
        if (gravityType != GravityType.Down)
        {
           

            isEffectByCustomGravity = true;
            newGravity = gravityDirection[(int)gravityType];

            rigidbody.gravityScale = 0;
        }
        // Any failure while colouring is swallowed, leaving the renderer's existing colour, and
        // Slicer2D is still initialised below.
        try
        {
            sr = GetComponent<SpriteRenderer>();


            if (type == BlockType.Normal)
            {
                int phase = 0;


                if (GameController.Instance.selectedLevelData.mode.Equals(GameMode.normal))
                {
                    // Phase is the zero-based chapter of the selected level; for example level 25
                    // with 20 levels per chapter gives (25 - 1) / 20 = 1.
                    phase = (PrefInfo.GetSelectedLevel(GameController.Instance.selectedLevelData.mode) - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);
                    sr.color = Controller.Instance.themeMaterials[phase].color;
                }
                else
                {
                    phase = (PrefInfo.GetSelectedLevel(GameController.Instance.selectedLevelData.mode) - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);
                    sr.color = Controller.Instance.GetThemeColor(GameController.Instance.selectedLevelData.mode);
                }
                
            }
            else
            {
                // Non-normal block types map to theme materials by their enum value minus one, so
                // type value 1 uses themeMaterials[0].
                sr.color = Controller.Instance.themeMaterials[((int)type) -1].color;
            }
            

        }
        catch
        {

        }

        GetComponent<Slicer2D>().Initialize();
    }

    void Wake() { rigidbody.simulated = true; }
   

    private void FixedUpdate()
    {
        if (isEffectByCustomGravity)
        {
            // Multiplying by mass makes the acceleration 9.81 regardless of the block's mass,
            // matching standard gravity.
            rigidbody.AddForce(newGravity * rigidbody.mass);
        }
    }

    public void Destroy()
    {
        // Effect, sound and deactivation run 0.1 seconds after the call.
        Invoke("DelayDestroy", 0.1f);
    }

    public void DelayDestroy()
    {
        Color blockColor;
        if(type == BlockType.Normal)
        {
            int phase = 0;
            
            phase = (PrefInfo.GetSelectedLevel(GameController.Instance.selectedLevelData.mode) - 1) / Controller.GetTotalLevelPerChapter(GameController.Instance.selectedLevelData.mode);
            blockColor = Controller.Instance.GetThemeColor(phase, GameController.Instance.selectedLevelData.mode);
        }
        else
        {
            blockColor = Controller.Instance.themeMaterials[((int)type) - 1].color;
        }



        try
        {
            // A missing effect is ignored so the sound and deactivation still happen.
            EffectManager.Instance.GetEffect(EffectType.Explode).Active(_transform.position, blockColor);
        }
        catch { }
        SoundManager.Instance.PlaySFX(SFX.destroy, 0.45f);
        Deactive();  
        
 
    }

    public void DelayDeactive(float delay = 0.2f)
    {
        Invoke("Deactive", delay);
    }

    public void Deactive()
    {
        this.gameObject.active = false;
    }

    public void Active()
    {
        this.gameObject.active = true;
    }

    /// <summary>
    /// Restores drag and the gravityScale that Awake set (0 when FixedUpdate applies custom gravity).
    /// </summary>
    public void ExitWater()
    {
        rigidbody.drag = 0f;
        rigidbody.angularDrag = 0.05f;
        rigidbody.gravityScale = gravityType != GravityType.Down ? 0 : 1;
    }

    public void Watered()
    {
        // Each material gets higher drag in water and its own gravity scale; custom-gravity blocks
        // keep receiving their FixedUpdate force in water.
        switch(material)
        {
            case BlockMaterial.Plastic:

                rigidbody.drag = 3;
                rigidbody.angularDrag = 0.1f;
                // Plastic has no built-in gravity in water, so it drifts and slows under drag.
                rigidbody.gravityScale = 0;
                break;
            case BlockMaterial.Wood:

                rigidbody.drag = 3;
                rigidbody.angularDrag = 0.1f;
                // Negative scale makes wood rise toward the surface.
                rigidbody.gravityScale = -1;
                break;

            case BlockMaterial.Metal:
                rigidbody.drag = 4;
                rigidbody.angularDrag = 0.1f;
                // Metal keeps normal gravity and sinks, slowed by the highest drag.
                rigidbody.gravityScale = 1;
                break;

        }
    }
   
    public void OnTriggerEnter2D(Collider2D c)
    {
        // Entering and leaving water are both keyed on the "Underwater" tag, so each Watered is
        // undone by the matching ExitWater.
        if (c.CompareTag("Underwater"))
        {
            Watered();
        }
    }

    public void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag("Underwater"))
        {
            ExitWater();
        }
    }

}
