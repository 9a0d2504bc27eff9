using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd_ai_player {
    public interface ITextResourceRepository {
    }
}
