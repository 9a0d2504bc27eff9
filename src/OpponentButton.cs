/*
 * A list button for one opponent. It is filled either from a network session or from a plain test
 * name. For a session, it decodes the player name from the server name, compares the version with
 * the local one, and shows either the OK or the NO symbol. It also records a sort value and
 * whether the entry is a network user.
 */
using UnityEngine;
using UdpKit;

public class OpponentButton : Button
{
    public int addedAtTime;
    public UdpSession session;

    public tk2dTextMesh textName;
    public int ManualSortValue;

    public bool isNetworkUser;
    public Transform symbolNo;
    public Transform symbolOk;
    public tk2dTextMesh textVersion;

    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        base.OnValidateComponent(pResultHandler);
        textName = GetElement<tk2dTextMesh>("*/TextName");
        textVersion = GetElement<tk2dTextMesh>("*/TextVersion");
        symbolNo = GetElement<Transform>("*/NOSymbol");
        symbolOk = GetElement<Transform>("*/OKSymbol");
    }

    public void SetOpponent(UdpSession sessionInfo)
    {
        session = sessionInfo;
        // A relation of 0 is the only value that shows the OK symbol.
        var relationToLocal = session.CalculateVersionRelationToLocal();

        var serializer = new NameIdSerializer();
        // If the server name does not decode while the versions match, the relation is forced to
        // -1, so the NO symbol shows anyway.
        if (!serializer.Decode(session.ServerName) && relationToLocal == 0)
        {
            relationToLocal = -1;
        }

        // Network entries get sort value 0 and test users get 10.
        ManualSortValue = 0;
        isNetworkUser = true;
        symbolOk.gameObject.SetActive(relationToLocal == 0);
        symbolNo.gameObject.SetActive(!(relationToLocal == 0));

        // When decoding fails, the name shown is whatever the serializer holds after the failed
        // decode.
        textName.text = serializer.playerName;
        textVersion.text = VersionUtil.TrimVersion(session.GetBundleVersion());
    }

    /// <summary>
    /// Only the name, sort value and flag are set here. The symbols, session and version text are
    /// left as they were.
    /// </summary>
    public void SetOpponent(string testUser)
    {
        textName.text = testUser;
        ManualSortValue = 10;
        isNetworkUser = false;
    }

    public string CurrentName
    {
        get
        {
            return textName.text;
        }
    }

}
