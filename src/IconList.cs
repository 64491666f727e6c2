/*
 * Shows one icon from a serialized list by index and hides the rest, forwarding the same index to
 * memuUi_ when it is set. Reset hides every icon.
 */
using UnityEngine;

public class IconList : MonoBehaviour
{
    [SerializeField] private GameObject[] iconList_ = null;
    [SerializeField] private MemuUIImage memuUi_ = null;

    public void SetActiveIcon(int id)
    {
        if (memuUi_ != null) 
        {
            memuUi_.Init(id);
        }

        int index = 0;
        foreach (var obj in iconList_)
        {
            // An id outside 0..length-1 leaves every icon hidden.
            obj.SetActive(index == id);
            index++;
        }
    }

    public void Reset()
    {
        if (memuUi_ != null)
        {
            memuUi_.Reset();
        }

        foreach (var obj in iconList_)
        {
            obj.SetActive(false);
        }
    }
}
