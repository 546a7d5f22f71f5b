/*
 * Shows the mail list loaded by EmailClientManager as rows cloned from a template, and lets each
 * row's button dismiss its mail. Init reads the manager's current dictionaries, clears old rows
 * and builds one row per visible mail. The check button reloads from the server and then calls
 * Init again.
 */
using Firebase.Database;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using LitJson;


public class EmailViews : MonoBehaviour
{
    public Transform emailParent;
    public GameObject aEamilView;
    public Button closeButton;
    public Button checkButton;

    Dictionary<string, AEmail> alluserEmails = new Dictionary<string, AEmail>();
    Dictionary<string, AEmail> allSystemEmail = new Dictionary<string, AEmail>();


    private void Start()
    {
        Init();
        closeButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        checkButton.onClick.AddListener(() =>
        {
            EmailClientManager.Instance.CheckEmail(() =>
            {
                // Init clears the rows already shown, so a second check lists each mail once.
                Init();
            });
        });
      
    }

    private void Init()
    {
        allSystemEmail = EmailClientManager.Instance.allSystemEmailDic;
        alluserEmails = EmailClientManager.Instance.allUserEmailDic;
        foreach (Transform row in emailParent)
        {
            // The template is kept when it sits under emailParent. Destroy is deferred to the end
            // of the frame, so removing rows while looping over the children is allowed.
            if (row.gameObject != aEamilView)
            {
                Destroy(row.gameObject);
            }
        }
        foreach (var item in allSystemEmail)
        {
            // The 10000 state record and any mail whose state is "-1" are not shown.
            if (item.Value.senderTime != 10000 && item.Value.state!="-1")
            {
                CreatAMailPrefab(item.Value);
            }
        }
        foreach (var item in alluserEmails)
        {
            if (item.Value.senderTime != 10000 && item.Value.state != "-1")
            {
                CreatAMailPrefab(item.Value);
            } 
        }

    }

    private void CreatAMailPrefab(AEmail email)
    {
        // Instantiate with false keeps the template's local layout under emailParent rather than
        // its world position.
        GameObject go = Instantiate(aEamilView, emailParent, false);
        go.SetActive(true);
        Text titleText = go.transform.FindChild("title").GetComponent<Text>();
        Text contentText = go.transform.FindChild("content").GetComponent<Text>();
        Button checkButton = go.transform.FindChild("checkButton").GetComponent<Button>();

        titleText.text = email.title;
        contentText.text = email.content;

        checkButton.onClick.AddListener(() =>
        {
            if (email != null)
            {
                // A "-1" mail only loses its row, with no server call.
                if (email.state == "-1")
                {
                    Destroy(go);
                }
                else if (alluserEmails.ContainsValue(email))
                {
                    // A personal mail is deleted from the user's mail folder.
                    EmailClientManager.Instance.DeleteUserEmail(email, () =>
                    {
                        Destroy(go);
                    }, null);
                }
                else {
                    // Any other mail is treated as system mail: its state is set to "-1" for this
                    // user. The row is removed only when the post succeeds; on failure it stays.
                    EmailClientManager.Instance.OpreateSystemEmail(email, "-1", () =>
                    {
                        Destroy(go);
                    }, null);
                }
               
            }
            else
            {
                Destroy(go);
            }
        });
    }


}
