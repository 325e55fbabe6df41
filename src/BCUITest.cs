/*
 * A Unity test harness that draws a fixed grid of immediate-mode GUI buttons, one per BirdCage
 * service call: user accounts, content, currency, scores, progress, logs, news and game stats. On
 * every GUI pass it first copies the Inspector-editable URL and game ID into the static
 * BirdCageService settings, then checks each button. Each handler follows the same order: build a
 * typed BirdCageMessage from a BirdCageService sub-API, attach an anonymous OnResponseRecieved
 * callback that logs the outcome, then call Execute. The login, rapid-login, logout,
 * password-reset and resend-email handlers also write the returned user ID and session token into
 * the static BirdCageCredentials on success.
 */
using UnityEngine;

using BirdCage;
using UnityEngine.SocialPlatforms;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour, so it must sit on a GameObject in a scene for Unity to call OnGUI. Start and
/// Update are empty, so all work starts from button clicks.
/// </summary>
public class BCUITest : MonoBehaviour
{
    /// <summary>
    /// Base address for the service. It is public so it can be edited in the Inspector, and OnGUI
    /// copies it to BirdCageService.BirdCageURL on every pass, so a change made while playing
    /// applies to the next request.
    /// </summary>
    public string m_BirdCageURL = "http://game.example/api/v3/"; 
    /// <summary>
    /// Copied to BirdCageService.GameID on every OnGUI pass, in the same way as the URL field.
    /// </summary>
    public string m_GameID = "YOUR_GAME_ID";
    // Use this for initialization
    void Start()
    { 

    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, once per GUI event such as layout, repaint and
    /// input. GUI.Button returns true only on the event that completes a click, so one click starts
    /// exactly one request.
    /// </summary>
    void OnGUI()
    {
        // The settings are assigned before any button is checked, so a request built later in this
        // same pass already sees the current Inspector values.
        BirdCageService.BirdCageURL = m_BirdCageURL;
        BirdCageService.GameID = m_GameID;
      

        // Buttons are 100x40 Rects laid out in columns at x = 100, 200, 300 and 400 and rows every
        // 40 pixels. This first row, at y = 0, holds the four account session actions.
        if(GUI.Button(new Rect(100, 0, 100, 40), "Sign Up"))
        {
            SignUpButton();
        }

        if (GUI.Button(new Rect(200, 0, 100, 40), "Login"))
        {
            LoginButton();
        }

        if (GUI.Button(new Rect(300, 0, 100, 40), "Rapid Login"))
        {
            RapidLoginButton();
        }

        if (GUI.Button(new Rect(400, 0, 100, 40), "Logout"))
        {
            LogoutButton();
        }

        // The second row, at y = 40, holds the content actions: get, push and delete.
        if (GUI.Button(new Rect(100, 40, 100, 40), "Get Content"))
        {
            GetContentButton();
        }

        if (GUI.Button(new Rect(200, 40, 100, 40), "Push Content"))
        {
            PushContentButton();
        }

        if (GUI.Button(new Rect(300, 40, 100, 40), "Delete Content"))
        {
            DeleteContentButton();
        }

        // From here on each row pairs a "get" button at x = 100 with a "push" button at x = 200
        // for one service area. Currency is at y = 80, score at 120, progress at 160 and logs at
        // 200.
        if (GUI.Button(new Rect(100, 80, 100, 40), "get currency"))
        {
            GetUserCurrencyButton();
        }

        if (GUI.Button(new Rect(200, 80, 100, 40), "push currency"))
        {
            PushUserCurrencyButton();
        }

        if (GUI.Button(new Rect(100, 120, 100, 40), "get Score"))
        {
            GetScoreButton();
        }

        if (GUI.Button(new Rect(200, 120, 100, 40), "push Score"))
        {
            PushScoreButton();
        }

        if (GUI.Button(new Rect(100, 160, 100, 40), "Get Progress"))
        {
            GetProgressButton();
        }

        if (GUI.Button(new Rect(200, 160, 100, 40), "Push Progress"))
        {
            PushProgressButton();
        }

        if (GUI.Button(new Rect(100, 200, 100, 40), "Get Logs"))
        {
            GetLogButton();
        }

        if (GUI.Button(new Rect(200, 200, 100, 40), "Push Logs"))
        {
            PushLogButton();
        }

        // News has no push counterpart, so the y = 240 row holds a single button.
        if (GUI.Button(new Rect(100, 240, 100, 40), "Request News"))
        {
            RequestNewsButton();
        }

        // Password reset and resend-verification share the y = 280 row, and game stats take the
        // last row at y = 320.
        if (GUI.Button(new Rect(100, 280, 100, 40), "Password Reset"))
        {
            PasswordResetButton();
        }

        if (GUI.Button(new Rect(200, 280, 100, 40), "Resend Email"))
        {
            ResendVerificationEmailButton();
        }

        if (GUI.Button(new Rect(100, 320, 100, 40), "Get Game Stats"))
        {
            GetGameStatsButton();
        }

        if (GUI.Button(new Rect(200, 320, 100, 40), "Push Game Stats"))
        {
            PushGameStatsButton();
        }
    }

    /// <summary>
    /// Signs up with a fixed user name, email and password, and passes the trailing 1 through as
    /// given.
    /// </summary>
    void SignUpButton()
    {
        BirdCageMessage<SignUpRequest, BirdCageWebResponse> req = BirdCageService.User.SignUp("Player123", "test123@mail.example", "12345", 1);

        // The anonymous delegate captures req and reads Result and Response from it, not from the
        // IMessage parameter. The error string is never used. The same pattern repeats in every
        // handler below.
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                Debug.Log("Successfully Signed up" + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
            else
            {
                Debug.Log("Failed to Sign up" + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        // Execute sends the request and returns. The outcome is seen only through the callback
        // attached above, which is why the handler is subscribed first.
        req.Execute();
    }

    void LoginButton()
    {
        // Logs in with a fixed name and password; the last two arguments are null.
        BirdCageMessage<LoginRequest, LoginRequestResponse> req = BirdCageService.User.Login("Player123", "12345", null, null);
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            // Logs the result code and message before checking Result, so they appear whether or
            // not the login succeeded.
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
            
            if (req.Result == WebResult.SUCCESS)
            {
                // On success the user ID and session token go into the static BirdCageCredentials,
                // where any other code reading that class can see them. On failure the values
                // already stored are left as they were.
                BirdCageCredentials.UserID = req.Response.User.UserID;
                BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;
                Debug.Log("Successfully Logged in: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
            }
            else
            {
                Debug.Log("Failed to Log in: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
    }

    void RapidLoginButton()
    {
       
        // Rapid login takes two fixed strings instead of a name and password. Its response
        // handling matches LoginButton, including overwriting BirdCageCredentials on success.
        BirdCageMessage<LoginRequest, LoginRequestResponse> req = BirdCageService.User.RapidLogin("safsafsafsafsafsafsafsfdsfd", "1231dd3131e1s1");

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
            if (req.Result == WebResult.SUCCESS)
            {

                BirdCageCredentials.UserID = req.Response.User.UserID;
                BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;
                Debug.Log("Rapid Logged in: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
            else
            {
                Debug.Log("Failed to Rapid Log in: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute();
    }     
    void LogoutButton()
    {
        // Logout takes no arguments and sends no credentials of its own from this method.
        BirdCageMessage<LogoutRequest, LogoutRequestResponse> req = BirdCageService.User.Logout();
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
            if (req.Result == WebResult.SUCCESS)
            {
                // On success the credentials are replaced with whatever User the logout response
                // carries, the same way the login handlers do it.
                BirdCageCredentials.UserID = req.Response.User.UserID;
                BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;
                
                Debug.Log("Successfully Logged out: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
            }
            else
            {
                Debug.Log("Failed to Log out: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
    }

    void PasswordResetButton()
    {
        // Requests a reset for a fixed email address.
        BirdCageMessage<PasswordResetRequest, PasswordResetRequestResponse> req = BirdCageService.User.PasswordReset("test123@mail.example");

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
            if (req.Result == WebResult.SUCCESS)
            {
                // On success this also overwrites BirdCageCredentials with the User from the reset
                // response.
                BirdCageCredentials.UserID = req.Response.User.UserID;
                BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;

                Debug.Log("Successfully Reset Password: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
            else
            {
                Debug.Log("Failed to Reset Password: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute();
    }
    void ResendVerificationEmailButton()
    {
        // Asks for the verification email to be sent again to the same fixed address.
        BirdCageMessage<ResendVerificationEmailRequest, ResendVerificationEmailRequestResponse> req = BirdCageService.User.ResendVerificationEmail("test123@mail.example");

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
            if (req.Result == WebResult.SUCCESS)
            {
                // As with password reset, a successful response replaces the stored user ID and
                // token.
                BirdCageCredentials.UserID = req.Response.User.UserID;
                BirdCageCredentials.Token = req.Response.User.UserGameSessionToken;

                Debug.Log("Successfully Sent Verification Email: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
            else
            {
                Debug.Log("Failed to Send Verification Email: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute();
    }

    

    void GetContentButton()
    {

        // Fetches content with no arguments. Only the success branch reads the Contents
        // collection.
        BirdCageMessage<GetContentRequest, GetContentResponse> req = BirdCageService.Content.GetContent();
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Got Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 

                // Logs one line per returned item. An empty collection produces only the summary
                // line above.
                foreach(Content c in req.Response.Contents)
                {
                    Debug.Log(c.content);
                }
                
            }
            else
            {
                Debug.Log("Failed to Get Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
    }

    void PushContentButton()
    {
        // Pushes a fixed text together with the value 2, as given.
        BirdCageMessage<SetContentRequest, BirdCageWebResponse> req = BirdCageService.Content.PushContent("This is Added Content", 2);

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Pushed Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
            }
            else
            {
                Debug.Log("Failed to Push Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute(); 
    }

    void DeleteContentButton()
    {
        
        // Deletes a single content entry, identified by the fixed identifier string passed here.
        BirdCageMessage<DeleteContentRequest, BirdCageWebResponse> req = BirdCageService.Content.DeleteContent("52657aaa-2b3b-11e3-9b90-047d7b872026");

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                Debug.Log("Successfully Deleted Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
            }
            else
            {
                Debug.Log("Failed to Delete Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute();
    }

    void GetGameStatsButton()
    {

        // Fetches all game stats for the configured game.
        BirdCageMessage<GetGameStatRequest, GetGameStatResponse> req = BirdCageService.GameStat.GetGameStats();
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Got Game Stats: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 

                // Logs two lines per stat: the name and then the counter. For example, three stats
                // produce six lines after the summary.
                foreach(GameStat g in req.Response.GameStats)
                {
                    Debug.Log(g.statName);
                    Debug.Log(g.statCounter);
                }
                
            }
            else
            {
                Debug.Log("Failed to Get Content: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
    }

    void PushGameStatsButton()
    {
        // Pushes the stat named "Rats" with the value 3.
        BirdCageMessage<SetGameStatRequest, BirdCageWebResponse> req = BirdCageService.GameStat.PushGameStats("Rats", 3);

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Pushed Game Ststs: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
            }
            else
            {
                Debug.Log("Failed to Push Game Stats: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute(); 
    }

    void GetUserCurrencyButton()
    {

        // Fetches the user's currencies. The success branch walks the Currencies collection.
        BirdCageMessage<GetUserCurrencyRequest, GetUserCurrencyResponse> req = BirdCageService.Currency.GetCurrency(); 
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Got Currency: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 

                // Each currency logs three lines in the order value, currency ID, game ID.
                foreach(Currency c in req.Response.Currencies)
                {
                    Debug.Log(c.value);
                    Debug.Log(c.currencyID);
                    Debug.Log(c.gameID);
                }
                
            }
            else
            {
                Debug.Log("Failed to request currency: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
    }

    void PushUserCurrencyButton()
    {
        // Pushes 20003 as the currency value. Unlike the other push calls, the response type here
        // is GetUserCurrencyResponse, but the handler reads only the result code and message.
        BirdCageMessage<SetUserCurrencyRequest, GetUserCurrencyResponse> req = BirdCageService.Currency.PushCurrency(20003);

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {

                Debug.Log("Successfully Pushed Currency: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
            }
            else
            {
                Debug.Log("Failed to Push Currency: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute(); 
    }

    void GetScoreButton()
    {
        // Testing a manually created object
        List<UserInfo> list;
        // Builds a list of user IDs by hand instead of taking them from a login response.
        List<string> ids = new List<string>();
        ids.Add("100000000000001");
        ids.Add("100000000000002");
        // The ID list goes in as the middle argument; the other two are null. The resulting
        // UserInfo list is what GetScores receives.
        list = BirdCageService.CompileUserList(null, ids, null);
        // Requests scores for the compiled users with three null filters, 0 and 0 for the two
        // numeric arguments, and true for the flag. The success branch logs only the summary and
        // does not read any scores from the response.
        BirdCageMessage<GetScoresRequest, GetScoresResponse> req = BirdCageService.Score.GetScores(list, null, null, null, 0, 0, true);

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                Debug.Log("Successfully Got Score: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
            }
            else
            {
                Debug.Log("Failed to Get Score: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
            
        };
        
        req.Execute();
    }


    void PushScoreButton()
    {
        // Pushes a score of 6 with the other two arguments null.
        BirdCageMessage<PushScoreRequest, BirdCageWebResponse> req = BirdCageService.Score.PushScore(6, null, null);
        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            // No Result check here: the code and message are logged the same way for success and
            // failure.
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
        };
        
        req.Execute();
    }

    void RequestNewsButton()
    {
        
        // Requests the news feed with "en" as the language argument.
        BirdCageMessage<NewsFeedRequest, NewsFeedResponse> req = BirdCageService.News.GetNews(string.Empty, "en");


        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                
                Debug.Log("Successfully Got News: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
                // Each news item logs five lines: title, body, description, release date and
                // language.
                foreach(News n in req.Response.News)
                {
                    Debug.Log(n.title);
                    Debug.Log(n.body);
                    Debug.Log(n.description);
                    Debug.Log(n.releaseDate);
                    Debug.Log(n.language);
                }
                
            }
            else
            {
                Debug.Log("Failed to request news: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
        
    }

    void GetProgressButton()
    {
     
        // Fetches the user's saved progress. The response holds a single Progress object, not a
        // collection.
        BirdCageMessage<GetUserProgressRequest, GetUserProgressResponse> req = BirdCageService.Progress.GetProgress(); 

        
        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                
                Debug.Log("Successfully Got Progress: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message); 
                
                // Logs the stored progress value and then its timestamp.
                Debug.Log(req.Response.Progress.Progress);
                Debug.Log(req.Response.Progress.Timestamp);
                
                
            }
            else
            {
                Debug.Log("Failed to request progress: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };
        
        req.Execute();
        
    } 

    void PushProgressButton()
    {
        // Pushes a fixed progress string. PushProgess and PushProgessRequest are spelled as the
        // library declares them.
        BirdCageMessage<PushProgessRequest, BirdCageWebResponse> req = BirdCageService.Progress.PushProgess("You have reached Level 999"); 


        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            // Like PushScoreButton, this logs the code and message without checking Result.
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
        };

        req.Execute();
    }

    void GetLogButton()
    {
        // Fetches logs with both arguments null.
        BirdCageMessage<GetLogRequest, GetLogResponse> req = BirdCageService.Log.GetLog(null, null); 



        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            if (req.Result == WebResult.SUCCESS)
            {
                
                // The success message reports only how many logs came back, using LINQ's Count(),
                // which is why System.Linq is imported. It does not include the result code or
                // message.
                Debug.Log("Successfully Got Logs: " + req.Response.Logs.Count() + " Logs"); 
                
            }
            else
            {
                Debug.Log("Failed to Get Logs: " + req.Result + " - " + req.Response.m_resultCode + " - " + req.Response.m_message);
            }
        };

        req.Execute();
    }

    void PushLogButton()
    {
        // Pushes a fixed log message with "Tester" as the second argument.
        BirdCageMessage<pushLogRequest, BirdCageWebResponse> req = BirdCageService.Log.PushLog("I have pushed a log", "Tester"); 

        req.OnResponseRecieved += delegate(IWebMessage IMessage, string error)
        {
            // Logs the response without checking Result, the same as the other push handlers that
            // have no success branch.
            Debug.Log(req.Response.m_resultCode + " - " + req.Response.m_message);
        };

        req.Execute();
    }
}
