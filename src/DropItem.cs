/*
 * Forwards its transform to LessonData's magnet drop and pickup; a click counts as a pickup
 * followed at once by a drop.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public DropItem (){}


    public void Dropped () {
        LessonData.DroppedMagnet(this.transform);
    }


    public void PickedUp () {
        LessonData.PickedUpMagnet(this.transform);
    }

    public void Clicked () {
        LessonData.PickedUpMagnet(this.transform);
        LessonData.DroppedMagnet(this.transform);
    }
}
