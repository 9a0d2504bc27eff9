/*
 * Holds an opponent's UdpKit session, a test user name, a frame count and its button.
 */
using UnityEngine;
using UdpKit;

class Opponent
{
    public UdpSession sessionInfo;
    public string testUser;
    public int existedFrame { get; set; }
    public OpponentButton button = null;
}
