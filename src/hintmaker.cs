/*
 * Placement helper for two points. Pressing V clones this object's first child, names the clone
 * after the current level and starts placing. While placing, a mouse press moves the clone's first
 * child to the cursor and holding the button drags its second child. Pressing C stops placing.
 */
using UnityEngine;
public class hintmaker : MonoBehaviour
{
    int currentLevel;
    GameObject prefab;
    GameObject current;
    GameObject currentA;
    GameObject currentB;
    bool start;
    void Start()
    {
        prefab = transform.GetChild(0).gameObject;
        currentLevel = GameController.Instance.levelGenerator.selectedLevelMap.levelData.level;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            current = Instantiate<GameObject>(prefab, transform);
            current.active = true;
            currentA = current.transform.GetChild(0).gameObject;
            currentB = current.transform.GetChild(1).gameObject;
            start = true;
            currentLevel = GameController.Instance.levelGenerator.selectedLevelMap.levelData.level;
            current.name = "LEVEL " + currentLevel;
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            start = false;
        }
        if (start)
        {
            if (Input.GetMouseButtonDown(0))
            {
                currentA.transform.position = GetMousePosition();
                // The return keeps the second child from also jumping to the press point on the
                // same frame.
                return;
            }
            if (Input.GetMouseButton(0))
            {
                currentB.transform.position = GetMousePosition();
            }
        }
    }
    public static Vector2 GetMousePosition()
    {
        // Converting to Vector2 drops the world z.
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
