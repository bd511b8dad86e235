/*
 * Holds four integer margins and compares them by value, so separately built instances with equal
 * top, left, bottom and right are equal.
 */
using System;

[Serializable]
public class UniWebViewEdgeInsets {
	public int top, left, bottom, right;
	
	public UniWebViewEdgeInsets (int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
	
	//operators
	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// Two nulls are equal; a null and an instance are not.
		return ReferenceEquals(inset1, null) ? ReferenceEquals(inset2, null) : inset1.Equals(inset2);
	}
	
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !(inset1 == inset2);
	}
	
	//Override Equals and GetHashCode
	public override int GetHashCode (){
		// Hashes the sum, so (1,2,0,0) and (2,1,0,0) share a hash yet are unequal.
		return (top+left+bottom+right).GetHashCode();
	}
	
	public override bool Equals (object obj){
		if(obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		
		UniWebViewEdgeInsets inset = (UniWebViewEdgeInsets)obj;
		
		return (top == inset.top && left == inset.left && bottom == inset.bottom && right == inset.right);
	}
}
