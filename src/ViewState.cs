using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ViewState {
    public const View.State Idle = View.State.SHOWING;
}
