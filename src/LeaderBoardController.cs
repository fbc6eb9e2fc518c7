/*
 * Manages the player's Kii Cloud account for the leaderboard. Start reads saved credentials from
 * arrayInfo.dat in persistentDataPath and logs in with them. SignUp registers a new user from
 * three input fields and saves the credentials on success. AddScore writes a score object to the
 * Leaderboard bucket. Login and registration answers arrive in callbacks, so IsOnline and
 * IsLoggedIn change only once the server replies. m_signUp records that no usable account was
 * found, and EnableSignUpWindow checks it before showing the sign-up window.
 */
using System;
using System.IO;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardController : MonoBehaviour
{
    public GameObject signUpWindow;
    public InputField[] m_signUpInputs;
    public string[] userInfo = new string[3];

    /// <summary>
    /// These are set by SignUp or by a successful login, and SaveInfo writes them as the file's
    /// three lines.
    /// </summary>
    private string m_username;
    private string m_password;
    private string m_email;
    /// <summary>
    /// Lines read from the save file: index 0 is the username and index 1 the password, in the
    /// order SaveInfo writes them.
    /// </summary>
    private string[] m_userInfo;
    private bool m_signUp;
    private bool m_isOnline;
    private bool m_isLoggedIn;


    void Start ()
    {
        LoadInfo();
    }


    public void LoadInfo()
    {
        // A missing file, or one with fewer than two lines, sets m_signUp instead of attempting a
        // login.
        if (File.Exists(Application.persistentDataPath + "/arrayInfo.dat"))
        {
            string[] data = File.ReadAllLines(Application.persistentDataPath + "/arrayInfo.dat");
            m_userInfo = data;

            if (m_userInfo.Length < 2)
            {
                print("nothing to load");
                m_signUp = true;
                return;
            }

            // The third line, the email, is not needed for login.
            LogInUser(m_userInfo[0], m_userInfo[1]);
        }
        else
        {
            print("nothing to load");
            m_signUp = true;
        }
    }

    // Logs the account in, as LoadInfo does with the saved one.
    private void LogInUser(string username, string password)
    {
        // The callback runs after the server replies. Any network failure, timeout or not, marks
        // the player offline. A ConflictException changes nothing. Another CloudException flags
        // that sign-up is needed. Errors of any other type match no branch.
        KiiUser.LogIn(username, password, (user, e) =>
        {
            if (e != null)
            {
                if (e is NetworkException)
                {
                    if (e.InnerException is System.TimeoutException)
                    {
                        m_isOnline = false;
                    }
                    else
                    {
                        m_isOnline = false;
                    }
                }
                else if (e is KiiCorp.Cloud.Storage.ConflictException)
                {
                }
                else if (e is KiiCorp.Cloud.Storage.CloudException)
                {
                    // Server error for any other reason.
                    m_signUp = true;
                }
            }
            else
            {
                // e == null, the user was logged in successfully.
                m_username = username;
                // Credentials are stored only on success, so SignIn can retry with them later.
                m_password = password;
                m_isLoggedIn = true;
                m_isOnline = true;
                print("signed in");
            }
        });
    }

    private void SaveInfo()
    {
        // Writes one value per line so LoadInfo can read them back by index. m_email is set only
        // by SignUp.
        string[] data = { m_username, m_password, m_email };
        File.WriteAllLines(Application.persistentDataPath 
                                        + "/arrayInfo.dat", data);
    }

    public void SignIn()
    {
        // A username exists only after SignUp or a successful login. Without one, the sign-up
        // window opens instead.
        if (m_username != null)
        {
            LogInUser(m_username, m_password);
        }
        else
        {
            print("unable to sign in");
            m_isLoggedIn = false;
            signUpWindow.SetActive(true);
        }
    }

    public bool IsOnline ()
    {
        return m_isOnline;
    }

    public bool IsLoggedIn ()
    {
        return m_isLoggedIn;
    }

    public void EnableSignUpWindow()
    {
        // The window opens only if loading found no usable account or the server rejected the
        // saved login with a CloudException.
        if (m_signUp == true)
        {
            m_isLoggedIn = false;
            signUpWindow.SetActive(true);
        }
    }

    public void SignUp ()
    {
        // Inputs are read by position: 0 is the username, 1 the password, 2 the email.
        string inputUsername = m_signUpInputs[0].text;
        string inputPassword = m_signUpInputs[1].text;
        string inputEmail = m_signUpInputs[2].text;

        // These are stored before the server answers, so they stay set even if registration fails,
        // and SignIn will then try them.
        m_username = inputUsername;
        m_password = inputPassword;
        m_email = inputEmail;

        KiiUser.Builder builder = KiiUser.BuilderWithName(inputUsername);
        builder.WithEmail(inputEmail);
        KiiUser user = builder.Build();
        user.Register(inputPassword, (registeredUser, e) =>
        {
            // e!=null when register() failed
           if (e != null)
           {
                print("sign up failed");
                return;
           }
            else
            {
                // e == null, the user was registered successfully.
                print("sign up successful");
                signUpWindow.SetActive(false);
                // Saving only after success leaves the save file unchanged when registration
                // fails.
                SaveInfo();
            }
        });
    }

    public void AddScore(string username, string mode, float height, int score)
    {
        // A score needs a logged-in Kii user. Without one, nothing is sent.
        KiiUser user = KiiUser.CurrentUser;
        if (user == null)
        {
            Debug.Log("No user?");
            return;
        }

        // Each call creates a new object, so repeated calls add separate entries instead of
        // updating one.
        KiiObject newObj = Kii.Bucket("Leaderboard").NewKiiObject();
        newObj["username"] = username;
        newObj["mode"] = mode;
        newObj["ladderheight"] = height;
        newObj["score"] = score;

        // Failures are only logged, split into network timeout, other network error, conflict,
        // other cloud error with its status and body, and anything else.
        newObj.Save((savedObj, e) =>
        {
            if (e != null)
            {
                if (e is NetworkException)
                {
                    if (e.InnerException is System.TimeoutException)
                    {
                        Debug.Log("timeout");
                    }
                    else
                    {
                        Debug.Log("network");
                    }
                }
                else if (e is KiiCorp.Cloud.Storage.ConflictException)
                {
                    Debug.Log("user exists!");
                }
                else if (e is KiiCorp.Cloud.Storage.CloudException)
                {
                    Debug.Log("CloudExeption");
                    // Server error for any other reason.
                    KiiCorp.Cloud.Storage.CloudException ce = (KiiCorp.Cloud.Storage.CloudException)e;
                    Debug.Log("-- Status");
                    Debug.Log(ce.Status);
                    Debug.Log("-- Body");
                    Debug.Log(ce.Body);
                }
                else
                {
                    Debug.Log("unexpected exeption");
                }
            }
            else
            {
                // e == null, the score was saved successfully.
                print("Score sent");
            }
        });
    }
}
