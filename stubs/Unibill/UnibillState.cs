// Stand-in for Unibill, the in-app purchase plug-in: a billing service, not rebuilt; it answers unpaid.
public enum UnibillState {
    SUCCESS,
    CRITICAL_ERROR
}
