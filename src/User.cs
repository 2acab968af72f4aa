/*
 * Holds one player's PlayFab, Google and Facebook account data in a single component kept across
 * scene loads and reached through the static instance. Instanciar registers the first User passed
 * in, and clean clears that registration. Fields change only through setters, updateElo and the
 * list overload of setGEmail.
 */
using System;
using UnityEngine;
using PlayFab.ClientModels;
public class User: MonoBehaviour
{
	public static User instance;

    // Play fab
    private string play_fab_id, play_fab_nick, play_fab_avatar_url;
    private Boolean? banned;
    private int elo;

    // Google
    private string google_email, google_gender, google_locale, google_id;

	//Facebook
	private string facebook_id, facebook_name;

	/// <summary>
	/// A different User arriving while instance is set loses only its component; DontDestroyOnLoad
	/// then runs on the stored instance in every case.
	/// </summary>
	public static void Instanciar(User u){
		if(Equals(instance, null))
		{
			instance = u;
		}
		else if(instance != u)
		{
			Destroy(u);
		}

		DontDestroyOnLoad(instance);
	}

    /// <summary>
    /// Only the static reference is cleared; this component and its values remain.
    /// </summary>
    internal void clean()
    {
        instance = null;
    }

    // Play Fab getters
    public string getPFId() { return play_fab_id; }
    public string getPFNick() { return play_fab_nick; }
    public string getPFAvatar() { return play_fab_avatar_url; }
    public Boolean? isBanned() { return banned; }
    public int getElo() { return elo; }
    // Google getters
    public string getGEmail() { return google_email; }
    public string getGGender() { return google_gender; }
    public string getGLocale() { return google_locale; }
    public string getGId() { return google_id; }
    // Facebook getters
    public string getFId() { return facebook_id; }
	public string getFName() { return facebook_name; }

    // Play Fab setters
    public void setPFId(string value) { play_fab_id = value; }
    public void setPFNick(string value) { play_fab_nick = value; }
    public void setPFAvatar(string value) { play_fab_avatar_url = value; }
    public void setBanned(Boolean? value) { banned = value; }
    public void setElo(int value) { elo = value; }
    // Google setters
    public void setGEmail(string value) { google_email = value; }
    internal bool setGEmail(System.Collections.Generic.List<ContactEmailInfoModel> contactEmailAddresses)
    {
        if (Equals(contactEmailAddresses, null))
        {
            return false;
        }
        foreach (ContactEmailInfoModel em in contactEmailAddresses)
        {
            Debug.Log("email a comprobar=" + em.EmailAddress);
            if(em.EmailAddress.Contains("gmail.com"))
            {
                google_email = em.EmailAddress;
                return true;
            }
        }
        return false;
    }
    public void setGGender(string value) { google_gender = value; }
    public void setGLocale(string value) { google_locale = value; }
    public void setGId(string value) { google_id = value; }
	// Facebook setters
	public void setFId(string value) {facebook_id = value;}
	public void setFName(string value) {facebook_name = value;}

    /// <summary>
    /// mod may be negative with no bounds, e.g. 1200 plus -15 gives 1185.
    /// </summary>
    public void updateElo(int mod)
    {
        elo += mod;
    }

}
