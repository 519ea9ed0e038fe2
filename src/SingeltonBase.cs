/// <summary>
/// Instance returns the cached component, or else one found in the scene, or else a new hidden
/// object that is never saved and carries it. Awake keeps the first instance and destroys later
/// duplicates.
/// </summary>
public class SingeltonBase<T> : UnityEngine.MonoBehaviour where T : UnityEngine.Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if(_instance == null)
                {
                    var go = new UnityEngine.GameObject();
                    go.hideFlags = UnityEngine.HideFlags.HideAndDontSave;
                    _instance = go.AddComponent(typeof(T)) as T;
                }
            }

            return _instance;
        }
    }

    public virtual void Awake()
    {
        if(_instance == null)
        {
            _instance = this as T;
        }
        else if(_instance != this)
        {
            // This destroys the whole GameObject, not only this component.
            Destroy(gameObject);
        }
    }
}
