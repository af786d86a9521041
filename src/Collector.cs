/*
 * Trigger collector for LevelMap_Mode2 levels: each entering block tagged "Block" adds its mass to
 * a per-type total, reports that total as a ratio of the map's total for that type, and is
 * deactivated shortly after. Clean clears the totals between levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collector : MonoBehaviour, ICleanable
{
    public static Collector Instance;

    [SerializeField]
    private BoxCollider2D[] bc;

    public Dictionary<BlockType, float> totalMass;
    public LevelMap selectedLevelMap; 

    private void Awake()
    {
        totalMass = new Dictionary<BlockType, float>();
        bc = GetComponents<BoxCollider2D>();
    }

    public void SetCollector(float size)
    {
        // Expects at least four BoxCollider2D components; the fourth one's vertical offset is set
        // to size.
        bc = GetComponents<BoxCollider2D>();

        bc[3].offset = new Vector2(0f, size);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        if (selectedLevelMap.GetType().Equals(typeof(LevelMap_Mode2)) && collision.CompareTag("Block"))
        {
            Block block = collision.GetComponent<Block>();
            // Masses are summed times 100 before being divided by the map's total for the same
            // type.
            float mass = block.rigidbody.mass * 100;

            if (!totalMass.ContainsKey(block.type))
            {
                totalMass.Add(block.type, mass);
            }
            else
            {
                totalMass[block.type] += mass;
            }

            LevelMap map = GameController.Instance.levelGenerator.selectedLevelMap;
            float ratio = totalMass[block.type] / map.totalMass[block.type];
            // Ratios within 0.001 of 100 are snapped to 100, e.g. 99.9995 becomes 100.
            if(100f - ratio <= 0.001f)
            {
                ratio = 100f;
            }
            selectedLevelMap.OnBlockDetroyed(block,ratio);

            block.DelayDeactive();
        }

        
    }

    public void Clean()
    {
        if(totalMass != null) totalMass.Clear();
    }
}
