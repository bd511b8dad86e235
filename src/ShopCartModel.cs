/*
 * Declares an empty model class deriving from BaseModel.
 */
using UnityEngine;
public class ShopCartModel : BaseModel
{
}
