/*
 * Holds which picture a reel cell shows, read when that cell stops at the centre.
 */
using UnityEngine;



public class ReelPicture : MonoBehaviour {



    public PictureType type_;



    public void SetPicture(PictureType type) {

        type_ = type;

    }



    public PictureType GetPicture() {

        return type_;

    }

}
