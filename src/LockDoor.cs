/*
 * Door toggled by a button: Active flips its animated open state and plays a random sound, and
 * Start colors its two sprites from the theme.
 */
using UnityEngine;

public class LockDoor : MonoBehaviour, IOnButtonActivated
{
    private Animator ani;
    [SerializeField]
    private bool open;

    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private SpriteRenderer sr2;
    [SerializeField]
    private BlockType type;

    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();
        // Applies the serialized starting state so the animation matches it from the first frame.
        ani.SetBool("open", open);

        var themeId = GameController.Instance.levelGenerator.selectedLevelMap.themeId;

        if (!type.Equals (BlockType.None)) {
            // A typed door takes material (int)type - 1; BlockType.None uses the current level
            // map's themeId.
            sr.color = sr2.color = Controller.Instance.themeMaterials [(int)type-1].color;
		} else
			sr.color = sr2.color = Controller.Instance.themeMaterials  [themeId].color;

    }

    public void Active()
    {
        if (open) Close();
        else Open();

        // The integer overload excludes the upper bound, so SFX.jahat itself is never picked.
        int soundSeed = Random.RandomRange((int)SFX.oh, (int)SFX.jahat);

        SoundManager.Instance.PlaySFX((SFX)soundSeed, 0.4f);
    }

    public void Close()
    {
        open = false;
        ani.SetBool("open", open);
    }

    public void Open()
    {
        open = true;
        ani.SetBool("open", open);
    }
}
