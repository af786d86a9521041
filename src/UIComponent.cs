/*
 * Per-mode look for one UI element: arrays indexed by game mode hold a sprite and sprite color for
 * an Image, and a color and font for a Text. SetUp, run through ThemeManager.Init, pads these
 * arrays to the mode count and fills gaps with the element's current look. Change then applies the
 * entries for one mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIComponent : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sprites = new Sprite[Controller.TOTAL_MODE];

    [SerializeField]
    private Color[] colorsForSprite = new Color[Controller.TOTAL_MODE];

    [SerializeField]
    Image image;

    [SerializeField]
    Text text;

    [SerializeField]
    Color[] colors = new Color[Controller.TOTAL_MODE];

    [SerializeField]
    Font[] fonts;


    public void SetUp()
    {
        try
        {
            if (image != null)
            {
                List<Sprite> ss = new List<Sprite>(sprites);
                List<Color> cs = new List<Color>(colorsForSprite);

                // Short arrays are padded to Controller.TOTAL_MODE, e.g. with 4 modes and 2
                // sprites, two null sprites and two copies of the image color are appended.
                for (int i = 0; i < Controller.TOTAL_MODE - this.sprites.Length; i++)
                {
                    ss.Add(null);
                    cs.Add(image.color);
                }
                colorsForSprite = cs.ToArray();
                sprites = ss.ToArray();

                // A null sprite falls back to the image's current sprite, and its color entry is
                // also replaced by the image's current color, so unset modes keep the starting
                // look.
                for (int i = 0; i < sprites.Length; i++)
                {
                    if (sprites[i] == null)
                    {
                        sprites[i] = image.sprite;
                        colorsForSprite[i] = image.color;
                    }
                }
            }

            if (text != null)
            {
                List<Color> cls = new List<Color>(colors);
                for (int i = 0; i < Controller.TOTAL_MODE - this.colors.Length; i++)
                {
                    cls.Add(text.color);
                }
                colors = cls.ToArray();

                for (int i = 0; i < colors.Length; i++)
                {
                    // A text color with zero alpha counts as unset and takes the text's current
                    // color.
                    if (colors[i].a == 0.0f)
                    {
                        try
                        {
                            colors[i] = text.color;
                        }
                        catch { break; }
                    }
                }

                List<Font> ff = new List<Font>(fonts);
                for (int i = 0; i < Controller.TOTAL_MODE - this.fonts.Length; i++)
                {
                    ff.Add(text.font);
                }
                this.fonts = ff.ToArray();


                for (int i = 0; i < this.fonts.Length; i++)
                {
                    if (fonts[i] == null)
                    {
                        try
                        {
                            fonts[i] = text.font;
                        }
                        catch { break; }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    public void Change(GameMode mode)
    {
        if (image != null)
        {
            try
            {
                // Any exception here, such as a mode beyond the array length, is swallowed and
                // skips the remaining assignments for the image.
                image.sprite = sprites[(int)mode];
                // A sprite color with zero alpha is made opaque before use, and the change is
                // written back into the array.
                if (colorsForSprite[(int)mode].a == 0.0f)
                {
                    colorsForSprite[(int)mode].a = 1.0f;
                }
                image.color = colorsForSprite[(int)mode];
            }
            catch { }
        }

        if (text != null)
        {
            try
            {
                text.color = colors[(int)mode];
                text.font = fonts[(int)mode];
            }
            catch { }
        }
    }
}
