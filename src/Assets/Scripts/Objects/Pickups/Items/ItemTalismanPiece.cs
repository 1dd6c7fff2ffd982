/*
 * A talisman piece pickup that, when collected, plays a sound and reports to Stage a piece index
 * based on the current stage type.
 */
using UnityEngine;




public class ItemTalismanPiece : ItemPickup
{
	//---------------------------------
	// Sharp functions
	//---------------------------------

	protected override void OnCollect ()
	{
		// Play sound
		Stage.SoundPlayer.PlaySound (SoundIdentifier.ITEM_Mana);

		// Get piece value
		int pieceValue = GetPieceValue (Stage.StageType);

		// Found piece
		Stage.FoundTalismanPiece (pieceValue);
	}


	
	int GetPieceValue (StageType stageType)
	{
		// BLOOD_TOWER and any unlisted stage both map to 0, so they share an index.
		switch (stageType) {
		case StageType.BLOOD_TOWER:
			return 0;
		case StageType.HIGHLANDS:
			return 1;
		case StageType.WOLF_TOWER:
			return 2;
		case StageType.OLD_TOWN:
			return 3;
		case StageType.CASTLE_BRIDGE:
			return 4;
		default:
			return 0;
		}
	}
}
