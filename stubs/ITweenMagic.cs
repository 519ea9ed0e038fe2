// Stand-in for iTween Magic: moves its RectTransform by movement over timeMovement seconds, and back.
using UnityEngine;

public class ITweenMagic : MonoBehaviour
{
    public float timeMovement = 0.5f;
    public Vector2 movement = new Vector2(0, 200);
    Vector2 start, from, to;
    float elapsed;
    RectTransform rect => (RectTransform)transform;

    void Awake()
    {
        start = rect.anchoredPosition;
        elapsed = timeMovement;
    }

    public void PlayForwardUIMovement() => Move(new Vector2(start.x + movement.x, start.y + movement.y));
    public void PlayReverseUIMovement() => Move(start);

    void Move(Vector2 target)
    {
        from = rect.anchoredPosition;
        to = target;
        elapsed = 0;
    }

    void Update()
    {
        if (elapsed >= timeMovement) return;
        elapsed += Time.deltaTime;
        float k = System.Math.Min(1, elapsed / timeMovement);
        rect.anchoredPosition = new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k);
    }
}
