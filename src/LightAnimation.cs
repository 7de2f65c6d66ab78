using UnityEngine;

public class LightAnimation : MonoBehaviour
{
    UI2DSprite me;
    bool isFade;
    Color c;
    // Start is called before the first frame update
    void Start()
    {
        me = GetComponent<UI2DSprite>();
        c = me.color;
        isFade = true;
    }

    // Update is called once per frame
    void Update()
    {
        c = me.color;
        if (me.color.a >= 1)
        {
            isFade = true;
        }
        if (me.color.a <= 0)
        {
            isFade = false;
        }
        if (isFade)
        {
            c.a -= Time.deltaTime;
        }
        else
        {
            c.a += Time.deltaTime;
        }
        me.color = c;
    }
}
