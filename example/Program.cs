// The start: a short console host that does the ERP host's part. It reads App.config, signs in the
// user named there with the token named there, makes that user the thread's principal, and calls one
// public job: dotnet run --project example -- <Class> <Method> [arguments]
// Arguments are plain text, or JSON for dictionaries, lists and contract objects. A UserData
// parameter gets the signed-in user, an SMEPayrollContext or TR_Table parameter a fresh one; ref/out
// values and the return value are printed as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using SoldeVex.PriveBex.Business.PY;
using SoldeVex.PriveBex.Core.Security;
using SoldeVex.PriveBex.Data.Access.ReportingServices;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Implementation.Velvovio.Business.TMToPYVar1;

/// <summary>
/// Signs in the configured user and makes it the thread principal. It then finds a public class by
/// simple name in the two referenced business assemblies and calls one of its public methods by
/// reflection. Overloads are told apart by how many parameters the caller must supply: UserData,
/// SMEPayrollContext, TR_Table and out parameters are filled by the host, and only the rest take
/// command-line arguments, in order. Output is one indented JSON object; exit code 2 means a usage
/// or lookup error and 0 means success.
/// </summary>
public static class Program
{
    /// <summary>
    /// Fields are included and enums are written by name, so contract objects with public fields
    /// and enum members print readably; Convert also uses these options to read JSON arguments.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { WriteIndented = true, IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

    public static int Main(string[] args)
    {
        // Setting both the default for new threads and the current thread keeps number and date
        // text the same on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <Class> <Method> [arguments]");
            return 2;
        }

        UserData user = UserData.SignIn(new UserData
        {
            UserName = ConfigurationManager.AppSettings["UserName"],
            Token = ConfigurationManager.AppSettings["Token"],
            LangId = ConfigurationManager.AppSettings["LangId"]
        });
        SolreraPrincipal.SetUser(user);

        // Only the simple name is matched, so if both assemblies hold a public type of that name,
        // the one found first wins, searching PY's assembly before TMToPY's.
        Type type = new[] { typeof(PY).Assembly, typeof(TMToPY).Assembly }
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.IsPublic && t.Name == args[0]);
        if (type == null)
        {
            Console.Error.WriteLine("no public class " + args[0]);
            return 2;
        }
        string[] given = args.Skip(2).ToArray();
        // An overload qualifies when its count of non-hosted, non-out parameters equals the
        // argument count, and among several the one with the most parameters in total is taken:
        // Foo(string) and Foo(UserData, string) both take one argument, and the second is called.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == args[1] && m.GetParameters().Count(p => !Hosted(p.ParameterType) && !p.IsOut) == given.Length)
            .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
        if (method == null)
        {
            Console.Error.WriteLine("no public method " + args[0] + "." + args[1] + " taking " + given.Length + " argument(s)");
            return 2;
        }

        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        int next = 0;
        // next advances only for parameters filled from the command line, so the arguments map in
        // order onto the non-hosted, non-out parameters.
        for (int i = 0; i < parameters.Length; i++)
        {
            // For ref and out parameters, the element type decides how the slot is filled, so a
            // ref UserData still gets the signed-in user.
            Type p = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
            if (p == typeof(UserData)) values[i] = user;
            else if (p == typeof(SMEPayrollContext)) values[i] = new SMEPayrollContext();
            else if (p == typeof(TR_Table)) values[i] = new TR_Table();
            else if (parameters[i].IsOut) values[i] = null;
            else values[i] = Convert(given[next++], p);
        }

        // Instance methods need a public parameterless constructor, since CreateInstance is called
        // with no arguments.
        object instance = method.IsStatic ? null : Activator.CreateInstance(type);
        // Invoke writes ref and out results back into values, which the loop below reads; an
        // exception from the method arrives wrapped in TargetInvocationException and is not caught
        // here.
        object result = method.Invoke(instance, values);

        var output = new Dictionary<string, object>();
        if (method.ReturnType != typeof(void)) output["return"] = result;
        for (int i = 0; i < parameters.Length; i++)
        {
            // Every by-ref parameter is reported under its own name, hosted ones included.
            if (parameters[i].ParameterType.IsByRef) output[parameters[i].Name] = values[i];
        }
        Console.WriteLine(JsonSerializer.Serialize(output, Json));
        return 0;
    }

    /// <summary>
    /// Looks through by-ref, so a ref or out parameter of a hosted type is also not counted as
    /// needing an argument.
    /// </summary>
    private static bool Hosted(Type t)
    {
        t = t.IsByRef ? t.GetElementType() : t;
        return t == typeof(UserData) || t == typeof(SMEPayrollContext) || t == typeof(TR_Table);
    }

    /// <summary>Plain text for strings, numbers and flags; JSON for everything else.</summary>
    private static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        // The literal text null gives null only for reference types; for a value type it is parsed
        // like any other text.
        if (text == "null" && !type.IsValueType) return null;
        // An object parameter gets the plain form of the JSON, so the text must be valid JSON: a
        // bare abc is rejected, while "abc" with quotes gives a string.
        if (type == typeof(object)) return Plain(JsonDocument.Parse(text).RootElement);
        if (type.IsPrimitive || type == typeof(decimal) || type.IsEnum)
        {
            // Enum text is matched by member name (case-sensitive) or by number; other simple
            // types parse with invariant culture, so 1.5 works for a double.
            return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(Dictionary<string, object>) || type == typeof(IDictionary<string, object>))
        {
            return Plain(JsonDocument.Parse(text).RootElement);
        }
        // Any generic enumerable whose first type argument is Dictionary<string, object> is handed
        // a List, so the parameter type must accept a List, and the JSON must be an array of
        // objects or the casts throw.
        if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type)
            && type.GetGenericArguments()[0] == typeof(Dictionary<string, object>))
        {
            var list = ((List<object>)Plain(JsonDocument.Parse(text).RootElement)).Cast<Dictionary<string, object>>().ToList();
            return list;
        }
        // Everything else, such as contract classes or lists of them, is read straight from JSON
        // with the shared options.
        return JsonSerializer.Deserialize(text, type, Json);
    }

    /// <summary>A JSON value as the plain values the code reads: strings, numbers, flags, dictionaries and lists.</summary>
    private static object Plain(JsonElement e)
    {
        // Mirrors the JSON tree into dictionaries, lists and scalars, recursing into objects and
        // arrays.
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
            case JsonValueKind.Array:
                return e.EnumerateArray().Select(Plain).ToList();
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long whole;
                // Numbers that fit a long become long and the rest become decimal: 42 gives 42L
                // and 2.5 gives 2.5m; JSON null falls to the default and becomes null.
                return e.TryGetInt64(out whole) ? (object)whole : e.GetDecimal();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
