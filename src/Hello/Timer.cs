using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hello {
	public class Timer {
	}
}
