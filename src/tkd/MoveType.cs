namespace tkd {
    /// <summary>
    /// ST_MV steps, ST_BL block, ST_AT attacks, ST_FC the focus attack, ST_HT being hit or
    /// stunned, ST_CL the clinch.
    /// </summary>
    public enum MoveType {
        ST_Idle,
        ST_MV_Forward,
        ST_MV_Backward,
        ST_BL_Block,
        ST_AT_Low,
        ST_AT_High,
        ST_FC_Cloud,
        ST_HT_Hit,
        ST_HT_Stun,
        ST_CL_Clinch
    }
}
