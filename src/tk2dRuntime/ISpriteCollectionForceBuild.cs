using UnityEngine;

namespace tk2dRuntime
{
	/// <summary>Interface implemented for batched sprites to receive the <see cref="SpriteCollection"/> build notification,
    /// with this, the sprite instance can rebuild its sprites</summary>
    public interface ISpriteCollectionForceBuild
    {
    	/// <summary>Does this class use this <see cref="tk2dSpriteCollectionData"/> ?.</summary>
        /// <param name="spriteCollection">The <see cref="tk2dSpriteCollectionData"/></param>
		/// <returns>True if uses this collection</returns>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		
		/// <summary>Force this class to rebuild its data</summary>
        void ForceBuild();
    }
}
