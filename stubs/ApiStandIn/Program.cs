// Stand-in for the EvdaLio REST server, which cannot be had here. It answers every endpoint the
// client calls, from what the client sends: accounts and passwords, Bearer tokens handed out at
// login and checked on every authorised call, users, groups, entries, projects, clients, fixed
// descriptions, group options, languages, translations and logs. Data lives while it runs.
//   dotnet run --project stubs/ApiStandIn -- --urls http://127.0.0.1:5080
using System.Text.Json;
using EvdaLio.Models;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var db = new Dades();
var traduccions = JsonSerializer.Deserialize<Dictionary<string, string>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "traduccions.ca-ES.json")));
string[] idiomes = { "ca-ES", "es-ES", "en-US" };

// The account whose token the request carries, or null.
Compte Autoritzat(HttpRequest req)
{
    string cap = req.Headers.Authorization.ToString();
    string token = cap.StartsWith("Bearer ") ? cap.Substring(7) : "";
    lock (db) return db.Comptes.FirstOrDefault(c => token != "" && c.Tokens.Contains(token));
}

// Runs the handler only for a valid token; anything else is refused with 401.
IResult AmbToken(HttpRequest req, Func<Compte, IResult> accio)
{
    Compte compte = Autoritzat(req);
    if (compte == null) return Results.Text("Token no vàlid", statusCode: 401);
    lock (db) return accio(compte);
}

var api = app.MapGroup("/api/v1");

api.MapPost("/auth/Registrar", (Registrar r) =>
{
    lock (db)
    {
        if (string.IsNullOrWhiteSpace(r.Email) || string.IsNullOrEmpty(r.Password))
            return Results.BadRequest("Falten dades");
        if (db.Comptes.Any(c => c.Email.Equals(r.Email, StringComparison.OrdinalIgnoreCase)))
            return Results.Conflict("L'email ja està registrat");
        int idioma = int.TryParse(r.IdiomaId, out int i) && i >= 1 && i <= idiomes.Length ? i : 1;
        var compte = new Compte { Codi = db.NouCodi(), Nom = r.Nom, Email = r.Email, Password = r.Password, NomIdioma = idiomes[idioma - 1], TokenWeb = Guid.NewGuid().ToString("N") };
        db.Comptes.Add(compte);
        return Results.Json(compte.Codi);
    }
});

api.MapPost("/auth/Login", (Login l) =>
{
    lock (db)
    {
        var compte = db.Comptes.FirstOrDefault(c => c.Email.Equals(l.Email ?? "", StringComparison.OrdinalIgnoreCase) && c.Password == l.Password);
        if (compte == null) return Results.Text("L'email o la contrasenya són incorrectes", statusCode: 401);
        string token = Guid.NewGuid().ToString("N");
        compte.Tokens.Add(token);
        return Results.Json(new Login { Email = compte.Email, Token = token, TokenWeb = compte.TokenWeb, Message = "OK" });
    }
});

api.MapGet("/auth/PrestablirContrasenya", (string Email, string Idioma) =>
{
    lock (db)
    {
        var compte = db.Comptes.FirstOrDefault(c => c.Email.Equals(Email ?? "", StringComparison.OrdinalIgnoreCase));
        if (compte == null) return Results.NotFound("");
        compte.CodiRestabliment = Guid.NewGuid().ToString("N");
        return Results.Json("Enllaç de restabliment preparat per a " + compte.Email);
    }
});

api.MapGet("/usuaris/GetUsuariEmail", (HttpRequest req, string UsuariEmail) => AmbToken(req, _ =>
{
    var compte = db.Comptes.FirstOrDefault(c => c.Email.Equals(UsuariEmail ?? "", StringComparison.OrdinalIgnoreCase));
    if (compte == null) return Results.NotFound("Usuari inexistent");
    return Results.Json(new { compte.Codi, compte.Nom, compte.Email, compte.TokenWeb, compte.GrupId, NomGrup = db.Grups.FirstOrDefault(g => g.Codi == compte.GrupId)?.Nom, compte.NomIdioma, Actiu = true });
}));

api.MapPut("/usuaris/ActualitzarGrup", (HttpRequest req, Grup g) => AmbToken(req, compte =>
{
    var usuari = db.Comptes.FirstOrDefault(c => c.Codi == g.UsuariId);
    var grup = db.Grups.FirstOrDefault(x => x.Codi == g.Codi);
    if (usuari == null || grup == null || !grup.Membres.Contains(usuari.Codi)) return Results.Json(0);
    usuari.GrupId = grup.Codi;
    return Results.Json(1);
}));

api.MapGet("/grups/GetGrup", (HttpRequest req, long GrupId) => AmbToken(req, _ =>
{
    var grup = db.Grups.FirstOrDefault(g => g.Codi == GrupId);
    return grup == null ? Results.NotFound("Grup inexistent") : Results.Json(grup);
}));

api.MapGet("/grups/GetGrups", (HttpRequest req, long UsuariId) => AmbToken(req, _ =>
    Results.Json(db.Grups.Where(g => g.Membres.Contains(UsuariId) && g.Actiu).ToList())));

api.MapPost("/grups/CrearGrup", (HttpRequest req, Grup g) => AmbToken(req, compte =>
{
    g.Codi = (int)db.NouCodi();
    g.Actiu = true;
    g.Membres = new List<long> { g.UsuariId != 0 ? g.UsuariId : compte.Codi };
    db.Grups.Add(g);
    return Results.Json(g.Codi);
}));

api.MapPut("/grups/ActualitzarGrup", (HttpRequest req, Grup g) => AmbToken(req, _ =>
{
    var grup = db.Grups.FirstOrDefault(x => x.Codi == g.Codi && x.Membres.Contains(g.UsuariId));
    if (grup == null || string.IsNullOrWhiteSpace(g.Nom)) return Results.Json(0);
    grup.Nom = g.Nom;
    return Results.Json(1);
}));

api.MapGet("/registres/GetRegistres", (HttpRequest req, long idUsuari, string DataSync, int LimitRegistres, long EmpresaId) => AmbToken(req, _ =>
{
    if (!DateTime.TryParseExact(DataSync, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime des))
        return Results.BadRequest("DataSync no vàlida");
    return Results.Json(db.Registres.Where(r => r.UsuariId == idUsuari && r.GrupId == EmpresaId && r.Canviat >= des)
        .OrderBy(r => r.Codi).Take(LimitRegistres).Select(r => r.PerClient()).ToList());
}));

api.MapPost("/registres/Insert", (HttpRequest req, List<Registre> nous) => AmbToken(req, _ =>
{
    var resposta = new List<object>();
    foreach (var r in nous)
    {
        long codiLocal = r.Codi;
        r.Codi = db.NouCodi();
        r.Canviat = DateTime.Now;
        db.Registres.Add(r);
        resposta.Add(new { Codi = codiLocal, CodiServidor = r.Codi });
    }
    return Results.Json(resposta);
}));

api.MapPut("/registres/Update", (HttpRequest req, List<Registre> canvis) => AmbToken(req, _ =>
{
    var resposta = new List<object>();
    foreach (var r in canvis)
    {
        var desat = db.Registres.FirstOrDefault(x => x.Codi == r.CodiServidor && x.UsuariId == r.UsuariId);
        if (desat == null) continue;
        long codiLocal = r.Codi;
        r.Codi = desat.Codi;
        r.Canviat = DateTime.Now;
        db.Registres[db.Registres.IndexOf(desat)] = r;
        resposta.Add(new { Codi = codiLocal, CodiServidor = r.Codi });
    }
    return Results.Json(resposta);
}));

api.MapPut("/registres/Remove", (HttpRequest req, List<Registre> treure) => AmbToken(req, _ =>
{
    var resposta = new List<long>();
    foreach (var r in treure)
    {
        var desat = db.Registres.FirstOrDefault(x => x.Codi == r.CodiServidor && x.UsuariId == r.UsuariId);
        if (desat == null) continue;
        desat.Actiu = false;
        desat.Canviat = DateTime.Now;
        resposta.Add(r.Codi);
    }
    return Results.Json(resposta);
}));

// Clients, projects and fixed descriptions: listed by group and origin ("" lists every origin).
bool DeOrigen(string origen, string demanat) => string.IsNullOrEmpty(demanat) || origen == demanat;

api.MapGet("/contactes/GetContactes", (HttpRequest req, long GrupId, string OrigenDades) => AmbToken(req, _ =>
    Results.Json(db.Contactes.Where(c => (long)c["GrupId"] == GrupId && DeOrigen((string)c["OrigenDades"], OrigenDades)).ToList())));
api.MapPost("/contactes/CrearContacte", (HttpRequest req, Dictionary<string, JsonElement> c) => AmbToken(req, _ => Results.Json(db.Afegir(db.Contactes, c))));

api.MapGet("/projectes/GetProjectes", (HttpRequest req, long EmpresaId, string OrigenDades) => AmbToken(req, _ =>
    Results.Json(db.Projectes.Where(p => (long)p["GrupId"] == EmpresaId && DeOrigen((string)p["OrigenDades"], OrigenDades)).ToList())));
api.MapPost("/projectes/CrearProjecte", (HttpRequest req, Dictionary<string, JsonElement> p) => AmbToken(req, _ => Results.Json(db.Afegir(db.Projectes, p))));

api.MapGet("/descripcions/GetDescripcions", (HttpRequest req, long GrupId, string OrigenDades) => AmbToken(req, _ =>
    Results.Json(db.Descripcions.Where(d => (long)d["GrupId"] == GrupId && DeOrigen((string)d["OrigenDades"], OrigenDades)).ToList())));
api.MapPost("/descripcions/CrearDescripcio", (HttpRequest req, Dictionary<string, JsonElement> d) => AmbToken(req, _ => Results.Json(db.Afegir(db.Descripcions, d))));

// The group options are the server's own; every group gets the values the stand-in was started
// with (for example --Descripcions_Fixes 1), "0" by default.
api.MapGet("/config/GetConfig", (HttpRequest req, long GrupId) => AmbToken(req, _ =>
    Results.Json(new[] { "Descripcions_Fixes", "Camp_Prioritari" }.Select(def => new { Definicio = def, ValorEvdaLio = app.Configuration[def] ?? "0", ValorOrigen = "0", GrupId = GrupId.ToString() }))));

api.MapGet("/config/GetIdiomes", (HttpRequest req) => AmbToken(req, _ => Results.Json(new[]
{
    new { Codi = 1, Nom = "Català", NomOriginal = "ca-ES" },
    new { Codi = 2, Nom = "Español", NomOriginal = "es-ES" },
    new { Codi = 3, Nom = "English", NomOriginal = "en-US" }
})));

// Only the Catalan texts are known; every language gets them.
api.MapGet("/traduccio/GetTraduccio", (HttpRequest req, string IdiomaId, string codi) => AmbToken(req, _ =>
    traduccions.TryGetValue(codi ?? "", out string text) ? Results.Json(text) : Results.NotFound("Clau sense traducció")));

api.MapPost("/home/CrearLogsObj", (HttpRequest req, Dictionary<string, JsonElement> log) => AmbToken(req, _ =>
{
    db.Logs.Add(log);
    return Results.Json(db.Logs.Count);
}));

api.MapGet("/home/GetLogs", (HttpRequest req) => AmbToken(req, _ => Results.Json(db.Logs)));

// The two web pages the settings open; each checks the web token.
app.MapGet("/traspas/{tokenWeb}/{usuariId}", (string tokenWeb, long usuariId) =>
{
    lock (db)
    {
        var compte = db.Comptes.FirstOrDefault(c => c.Codi == usuariId && c.TokenWeb == tokenWeb);
        return compte == null
            ? Results.Content("<html><body><h1>Accés denegat</h1></body></html>", "text/html", statusCode: 403)
            : Results.Content($"<html><body><h1>Traspàs de dades</h1><p>{System.Net.WebUtility.HtmlEncode(compte.Email)}: {db.Registres.Count(r => r.UsuariId == usuariId)} registres al servidor.</p></body></html>", "text/html");
    }
});

app.MapGet("/restablirContrasenya/{tokenWeb}/{codi}/{cultura}", (string tokenWeb, long codi, string cultura) =>
{
    lock (db)
    {
        var compte = db.Comptes.FirstOrDefault(c => c.Codi == codi && c.TokenWeb == tokenWeb);
        return compte == null
            ? Results.Content("<html><body><h1>Accés denegat</h1></body></html>", "text/html", statusCode: 403)
            : Results.Content($"<html lang=\"{System.Net.WebUtility.HtmlEncode(cultura)}\"><body><h1>Canviar la contrasenya</h1><p>{System.Net.WebUtility.HtmlEncode(compte.Email)}</p></body></html>", "text/html");
    }
});

app.Run();

class Dades
{
    private long ultimCodi;
    public List<Compte> Comptes { get; } = new();
    public List<Grup> Grups { get; } = new();
    public List<Registre> Registres { get; } = new();
    public List<Dictionary<string, object>> Contactes { get; } = new();
    public List<Dictionary<string, object>> Projectes { get; } = new();
    public List<Dictionary<string, object>> Descripcions { get; } = new();
    public List<Dictionary<string, JsonElement>> Logs { get; } = new();

    public long NouCodi() => ++ultimCodi;

    // Keeps what the client sent, with a server Codi; GrupId and OrigenDades are kept typed for the filters.
    public Dictionary<string, object> Afegir(List<Dictionary<string, object>> taula, Dictionary<string, JsonElement> nou)
    {
        var fila = nou.ToDictionary(k => k.Key, k => (object)k.Value);
        fila["Codi"] = NouCodi();
        fila["GrupId"] = nou.TryGetValue("GrupId", out var g) && g.ValueKind == JsonValueKind.Number ? g.GetInt64() : 0L;
        fila["OrigenDades"] = nou.TryGetValue("OrigenDades", out var o) && o.ValueKind == JsonValueKind.String ? o.GetString() : "1";
        taula.Add(fila);
        return fila;
    }
}

class Compte
{
    public long Codi { get; set; }
    public string Nom { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string TokenWeb { get; set; }
    public long GrupId { get; set; }
    public string NomIdioma { get; set; }
    public string CodiRestabliment { get; set; }
    public List<string> Tokens { get; } = new();
}

class Grup
{
    public int Codi { get; set; }
    public int UsuariId { get; set; }
    public string NIF { get; set; }
    public string Nom { get; set; }
    public string Descripcio { get; set; }
    public string TaulaRegistres { get; set; }
    public bool Actiu { get; set; }
    public int TipusGrup { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public List<long> Membres { get; set; } = new();
}

class Registre
{
    public long Codi { get; set; }
    public long GrupId { get; set; }
    public long UsuariId { get; set; }
    public string Descripcio { get; set; }
    public string ProjecteId { get; set; }
    public string ContacteId { get; set; }
    public DateTime? DataInici { get; set; }
    public DateTime? DataFinal { get; set; }
    public DateTime? DataIniciReal { get; set; }
    public DateTime? DataFinalReal { get; set; }
    public string TempsTotal { get; set; }
    public long DiesTotal { get; set; }
    public long Incidencia { get; set; }
    public long CodiServidor { get; set; }
    public DateTime? DataTraspassat { get; set; }
    public DateTime? DataTraspassatExtern { get; set; }
    public bool Actiu { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public DateTime Canviat { get; set; }

    // As the client reads it: the server id is the Codi.
    public Registre PerClient()
    {
        var copia = (Registre)MemberwiseClone();
        copia.CodiServidor = Codi;
        return copia;
    }
}
