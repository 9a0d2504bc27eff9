using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum Power {
    jab, roundhouse_kick, turning_kick
}
