/*
 * Unity component that keeps one persistent instance across scene loads and owns the DataService.
 * The first Awake sets the default culture, builds the service and clears the generation flag.
 * Duplicates destroy themselves before building anything. OnDestroy closes the connection.
 */
using UnityEngine;
using System.Globalization;

public class DatabaseManager : MonoBehaviour
{

    private static DatabaseManager instance = null;

    private DataService dataservice;

    public bool generateDatabase;


    public DataService DataService { get => dataservice; }

    // Game Instance Singleton
    public static DatabaseManager Instance
    {
        get
        {
            return instance;
        }
    }

    
    void Awake()
    {
        // A duplicate returns before creating a DataService, so only the first instance opens the
        // database.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // Set before the DataService is built so threads created afterwards default to en-US
        // formatting.
        var culture = new System.Globalization.CultureInfo("en-US");
        // Sets the CurrentCulture property to U.S. English.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;

        dataservice = new DataService(generateDatabase);

        // Cleared so the component does not regenerate again in this session.
        if (generateDatabase)
        {
            generateDatabase = false;
        }
    }

    void OnDestroy()
    {
        // A duplicate destroyed in Awake has no dataservice, so it does not close the singleton's
        // connection.
        if(dataservice != null)
        {
            dataservice.CloseConnection();
            Debug.Log("Database connection was closed");
        }
    }

    public bool GetIsGenerateDatabase()
    {
        return generateDatabase;
    }
}
