/*
 * On every enable, hides the first two objects and shows one of them at random; the integer
 * Random.Range excludes 2, so the index is 0 or 1.
 */
using UnityEngine;

public class XmasPanel : MonoBehaviour
{
    [SerializeField] GameObject[] objs;

    void Start()
    {

    }

    private void OnEnable()
    {
        objs[0].SetActive(false);
        objs[1].SetActive(false);

        objs[Random.Range(0, 2)].SetActive(true);
    }
}
