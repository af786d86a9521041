using UnityEngine;

public class GhostDecorate2 : MonoBehaviour
{
    [SerializeField] float timer = 20f;
    int index = 0;
    [SerializeField] GameObject[] objs;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The first spawn comes after the serialized delay; later ones come every 300 to 600 s,
        // turning on objs in order and wrapping to the start.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }

        timer = Random.Range(300, 600);

        objs[index].active = true;

        index++;

        if(index >= objs.Length)
        {
            index = 0;
        }

    }
}
