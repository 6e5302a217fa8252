/*
 * Filters a drag velocity for one scroll region: disabled axes become zero and reflected axes
 * change sign, so (3, -2) with only yAxis and reflectY gives (0, 2).
 */
using UnityEngine;

public class ScrollAreaReceiver : MonoBehaviour
{
    public bool xAxis, yAxis;
    public bool reflectX, reflectY;

    public Vector2 GetTransformedVelocity(Vector2 velocity)
    {
        float x = xAxis ? velocity.x : 0;
        float y = yAxis ? velocity.y : 0;
        x = reflectX ? -x : x;
        y = reflectY ? -y : y;
        return new Vector2(x, y);
    }
}
