/*
 * Holds the navigation links between buttons for keyboard input: a primary and a secondary target
 * for each of the four directions. It also holds a marker point offset from the button's position.
 * GetNextButton and GetNextButtonSecondary map a direction to the matching field and return null
 * when that field is unset. The editor draws the marker as a red cross while the object is
 * selected.
 */
using UnityEngine;

public class KeyboardButton : MonoBehaviour
{
    public GameObject upButton;
    public GameObject upButtonSecondary;

    public GameObject downButton;
    public GameObject downButtonSecondary;

    public GameObject leftButton;
    public GameObject leftButtonSecondary;

    public GameObject rigthButton;
    public GameObject rigthButtonSecondary;

    public Vector2 markerOffset;

    public enum buttonDirection
    {
        Up,
        Down,
        Left,
        Rigth,
    };

    public Vector2 markerPosition
    {
        get
        {
            // The offset is added in x and y only, and the z of the position is dropped in the
            // conversion to Vector2. Example: position (100, 50, 3) with offset (10, -5) gives
            // (110, 45).
            Vector2 position = transform.position + new Vector3(markerOffset.x, markerOffset.y);

            return position;
        }
    }

    public GameObject GetNextButton(buttonDirection direction)
    {
        switch(direction)
        {
            case buttonDirection.Up:
                return upButton;

            case buttonDirection.Down:
                return downButton;

            case buttonDirection.Left:
                return leftButton;

            case buttonDirection.Rigth:
                return rigthButton;
        }

        // Reached only for a value outside the four named ones, such as a cast integer.
        return null;
    }

    public GameObject GetNextButtonSecondary(buttonDirection direction)
    {
        switch (direction)
        {
            case buttonDirection.Up:
                return upButtonSecondary;

            case buttonDirection.Down:
                return downButtonSecondary;

            case buttonDirection.Left:
                return leftButtonSecondary;

            case buttonDirection.Rigth:
                return rigthButtonSecondary;
        }

        return null;
    }

    void OnDrawGizmosSelected()
    {
        // The cross is 15 units across, 7.5 on each side of the marker, drawn at the button's own
        // z.
        float drawSize = 15;
        Gizmos.color = Color.red;
        Vector3 upPoint = new Vector3(markerPosition.x, markerPosition.y + drawSize * 0.5f, transform.position.z);
        Vector3 downPoint = new Vector3(markerPosition.x, markerPosition.y - drawSize * 0.5f, transform.position.z);
        Vector3 leftPoint = new Vector3(markerPosition.x - drawSize * 0.5f, markerPosition.y, transform.position.z);
        Vector3 rightPoint = new Vector3(markerPosition.x + drawSize * 0.5f, markerPosition.y, transform.position.z);
        Gizmos.DrawLine(upPoint, downPoint);
        Gizmos.DrawLine(leftPoint, rightPoint);
    }

}
