/*
 * Keeps this object on the "12_arm_right" bone of the parent's Spine skeleton, copying the bone's
 * world position and rotation every frame so a held item follows the arm. SetBone or
 * SetBoneTraining must run first to look up the bone, and the parent must carry a
 * SkeletonAnimation; until then Update returns at once.
 */
using Spine.Unity;
using UnityEngine;
using Spine;

public class ArmBone : MonoBehaviour
{
	Bone bone_;

	[SerializeField] GameObject item_;
	[SerializeField] SpriteRenderer itemImage_;
	[SerializeField] Sprite[] itemImageList_;

	bool isTraining_;
	bool isRight_;

	private void Update()
	{
		if ( bone_ == null )
		{
			return;
		}

		transform.localPosition = new Vector3(bone_.worldX, bone_.worldY, 0f);

		// アイテムを一定の向きにする。
		if (!isTraining_)
		{
			// Outside training, the sign of the rotation follows this object's own x scale, so a
			// mirrored object (negative x scale) negates the bone angle and the item keeps the
			// same facing.
			if (transform.localScale.x > 0f)
			{
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, bone_.WorldRotationX));
			}
			else
			{
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, -(bone_.WorldRotationX)));
			}
		}
		else
		{
			// In training SetBoneTraining forces the scale to 1, so the isRight_ flag chooses the
			// sign instead.
			if (isRight_)
			{
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, bone_.WorldRotationX));
			}
			else
			{
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, -(bone_.WorldRotationX)));
			}
		}
	}

	public void SetBone(bool isRight)
	{
		bone_ = transform.parent.GetComponent<SkeletonAnimation>().skeleton.FindBone("12_arm_right");
		if (isRight)
		{
			// Mirrors the item's world x across zero for the right side; for example, x 0.4
			// becomes -0.4.
			item_.transform.position = new Vector3(-item_.transform.position.x, item_.transform.position.y, item_.transform.position.z);
		}
	}

	public void SetBoneTraining( bool isRight, int boneImage, int id )
	{
		isTraining_ = true;
		isRight_ = isRight;

		// boneImage must be a valid index into itemImageList_.
		itemImage_.sprite = itemImageList_[boneImage];
		bone_ = transform.parent.GetComponent<SkeletonAnimation>().skeleton.FindBone("12_arm_right");
		transform.localScale = new Vector3(1f, 1f, 1f);

		// タオルだけは特別
		if (id != 3)
		{
			item_.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90f));
			item_.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
		}
		else
		{
			item_.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180f));
			item_.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}
	}

	public void SetBoneActive( bool active )
	{
		item_.SetActive(active);
	}
}
