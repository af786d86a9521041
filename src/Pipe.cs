/*
 * Sizes a pipe's force field each frame, when useRaycast is on, to the distance a ray travels
 * along the pipe's right axis. The box collider stretches from the pipe to that hit, the light
 * particles live 0.2 s per unit of length, and power sets both the effector force and the blade
 * spin, so power 5 gives 10 for each.
 */
using UnityEngine;

public class Pipe : MonoBehaviour
{
    Transform _transform;
    Transform blade;
    SpriteRenderer pipeSprite;
    ParticleSystem lightPS;
    BoxCollider2D bc;
    PointEffector2D pointEffector2D;

    [SerializeField] BlockType type;

    bool isActivated = true;

    float length = 10;
    [SerializeField, Range(1, 40)] float power = 5;

    Vector2 size = new Vector2(0, 0.5f), offset = new Vector2(0, 0);

    [SerializeField] Vector3 rotateSpeed;

    [SerializeField] bool useRaycast = true;

    void Start()
    {
        _transform = transform;
        blade = _transform.GetChild(1);
        pipeSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lightPS = transform.GetChild(2).GetComponent<ParticleSystem>();

        pointEffector2D = GetComponent<PointEffector2D>();
        bc = GetComponent<BoxCollider2D>();

        pointEffector2D.forceMagnitude = power * 2;

        rotateSpeed = new Vector3(0, 0, power * 2);
    }

    void Update()
    {
        if (!useRaycast)
        {
            return;
        }

        RaycastHit2D rhit = Physics2D.Raycast(_transform.position, _transform.right, 100f);

        // With no hit within 100 units the distance is 0, which collapses the field.
        length = rhit.distance;

        size.x = length;

        bc.size = size;

        // The offset is half the length so the box starts at the pipe: a length of 6 gives an
        // offset of 3.
        offset.x = length / 2;
        bc.offset = offset;

        lightPS.startLifetime = 0.2f * length;

        blade.localEulerAngles += rotateSpeed;
    }
}
