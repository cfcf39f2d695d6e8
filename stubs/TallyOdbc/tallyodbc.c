/*
 * Stand-in for the "Tally ODBC Driver" (Tally's own ODBC driver, Windows only), loaded by unixODBC.
 * The connection string names Tally's host and port (SERVER={(host)};PORT=9000); on connect the driver asks that
 * Tally (stubs/Tally) over HTTP for the company open in it, with Tally's XML export request for the Company
 * collection. It then answers what Calleria.Tally.TallyCommon asks: SQLTables (one table Company of catalog
 * <open company>, schema TallyUser) and "select * from <open company>.TallyUser.Company" (one row: $Name, $Guid,
 * $StartingFrom, $BooksFrom, $_ThisYearBeg, $_ThisYearEnd). Only the ODBC calls unixODBC and Mono's
 * System.Data.Odbc make for those are here; unixODBC turns the W calls into these ANSI ones.
 * (Mono's System.Data lacks the schema collections GetSchema needs: OdbcMetaData.cs/.xml beside this file.)
 * Build: make -C stubs/TallyOdbc (writes bin/tallyodbc.so and bin/odbcinst.ini; run with ODBCSYSINI=<that bin>).
 */
#include <sql.h>
#include <sqlext.h>
#include <sqlucode.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <unistd.h>
#include <netdb.h>
#include <sys/socket.h>

#define MAXCOLS 6
#define MAXROWS 4

typedef struct { char state[6]; char message[512]; } Diag;

typedef struct { int version; Diag diag; } Env;

typedef struct
{
    Diag diag;
    char server[256];
    char port[16];
    int open;                   /* a company is open in Tally */
    char company[MAXCOLS][256]; /* NAME, GUID, STARTINGFROM, BOOKSFROM, _THISYEARBEG, _THISYEAREND */
} Dbc;

typedef struct { const char *name; SQLSMALLINT type; SQLULEN size; } Column;

typedef struct
{
    Diag diag;
    Dbc *dbc;
    const Column *columns;
    int ncols, nrows, row, hasResult;
    const char *cells[MAXROWS][MAXCOLS]; /* NULL is SQL NULL */
    SQLLEN offset[MAXCOLS];              /* what SQLGetData already returned of each column of the row */
} Stmt;

static const char *companyTags[MAXCOLS] = { "NAME", "GUID", "STARTINGFROM", "BOOKSFROM", "_THISYEARBEG", "_THISYEAREND" };

static const Column companyColumns[MAXCOLS] = {
    { "$Name", SQL_VARCHAR, 255 }, { "$Guid", SQL_VARCHAR, 255 }, { "$StartingFrom", SQL_TYPE_DATE, 10 },
    { "$BooksFrom", SQL_TYPE_DATE, 10 }, { "$_ThisYearBeg", SQL_TYPE_DATE, 10 }, { "$_ThisYearEnd", SQL_TYPE_DATE, 10 } };

static const Column tableColumns[5] = {
    { "TABLE_CAT", SQL_VARCHAR, 255 }, { "TABLE_SCHEM", SQL_VARCHAR, 255 }, { "TABLE_NAME", SQL_VARCHAR, 255 },
    { "TABLE_TYPE", SQL_VARCHAR, 255 }, { "REMARKS", SQL_VARCHAR, 255 } };

static SQLRETURN fail(Diag *d, const char *state, const char *message)
{
    snprintf(d->state, sizeof d->state, "%s", state);
    snprintf(d->message, sizeof d->message, "[Tally ODBC Driver] %.480s", message);
    return SQL_ERROR;
}

static Diag *diagOf(SQLSMALLINT type, SQLHANDLE h)
{
    return type == SQL_HANDLE_ENV ? &((Env *)h)->diag : type == SQL_HANDLE_DBC ? &((Dbc *)h)->diag : &((Stmt *)h)->diag;
}

static void text(const SQLCHAR *in, SQLINTEGER len, char *out, size_t size)
{
    size_t n = in == NULL ? 0 : len == SQL_NTS ? strlen((const char *)in) : (size_t)len;
    if (n >= size) n = size - 1;
    if (in) memcpy(out, in, n);
    out[n] = 0;
}

static SQLRETURN putString(const char *value, SQLPOINTER out, SQLINTEGER size, SQLLEN *len)
{
    SQLLEN n = (SQLLEN)strlen(value);
    if (len) *len = n;
    if (out && size > 0)
    {
        snprintf((char *)out, (size_t)size, "%s", value);
        if (n >= size) return SQL_SUCCESS_WITH_INFO;
    }
    return SQL_SUCCESS;
}

/* Tally's XML: the text of <tag> inside the first <COMPANY ...> element, with the five entities decoded. */
static void xmlValue(const char *xml, const char *tag, char *out, size_t size)
{
    char open[64], close[64];
    out[0] = 0;
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    const char *start = strstr(xml, open), *end;
    if (!start || !(end = strstr(start, close))) return;
    size_t n = 0;
    for (const char *p = start + strlen(open); p < end && n + 1 < size; p++)
    {
        static const char *ent[5][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" } };
        int done = 0;
        for (int i = 0; i < 5 && !done; i++)
        {
            if (strncmp(p, ent[i][0], strlen(ent[i][0])) == 0)
            {
                out[n++] = ent[i][1][0];
                p += strlen(ent[i][0]) - 1;
                done = 1;
            }
        }
        if (!done) out[n++] = *p;
    }
    out[n] = 0;
}

/* Asks Tally for the Company collection (the company open in it). */
static SQLRETURN askTally(Dbc *dbc)
{
    static const char *request = "<ENVELOPE><HEADER><VERSION>1</VERSION><TALLYREQUEST>Export</TALLYREQUEST><TYPE>Collection</TYPE>"
        "<ID>Company</ID></HEADER><BODY><DESC><STATICVARIABLES><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>"
        "</STATICVARIABLES></DESC></BODY></ENVELOPE>";
    struct addrinfo hints = { 0 }, *ai;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(dbc->server, dbc->port, &hints, &ai) != 0)
        return fail(&dbc->diag, "08001", "Unable to resolve the Tally server");
    int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (fd < 0 || connect(fd, ai->ai_addr, ai->ai_addrlen) != 0)
    {
        if (fd >= 0) close(fd);
        freeaddrinfo(ai);
        return fail(&dbc->diag, "08001", "Unable to connect to Tally: Tally is not running on the server and port given");
    }
    freeaddrinfo(ai);
    char head[512];
    int n = snprintf(head, sizeof head, "POST / HTTP/1.0\r\nHost: %s:%s\r\nContent-Type: text/xml\r\nContent-Length: %d\r\nConnection: close\r\n\r\n",
        dbc->server, dbc->port, (int)strlen(request));
    if (write(fd, head, n) != n || write(fd, request, strlen(request)) != (ssize_t)strlen(request))
    {
        close(fd);
        return fail(&dbc->diag, "08S01", "Tally did not take the request");
    }
    size_t size = 0, cap = 8192;
    char *reply = malloc(cap);
    ssize_t r;
    while ((r = read(fd, reply + size, cap - size - 1)) > 0)
    {
        size += (size_t)r;
        if (cap - size < 1024) reply = realloc(reply, cap *= 2);
    }
    close(fd);
    reply[size] = 0;
    const char *company = strstr(reply, "<COMPANY");
    if (strncmp(reply, "HTTP/1.", 7) != 0 || strncmp(reply + 9, "200", 3) != 0)
    {
        free(reply);
        return fail(&dbc->diag, "08S01", "Tally did not answer the company request");
    }
    dbc->open = company != NULL;
    for (int i = 0; i < MAXCOLS; i++)
    {
        dbc->company[i][0] = 0;
        if (company) xmlValue(company, companyTags[i], dbc->company[i], sizeof dbc->company[i]);
    }
    free(reply);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE input, SQLHANDLE *output)
{
    if (type == SQL_HANDLE_ENV) *output = calloc(1, sizeof(Env));
    else if (type == SQL_HANDLE_DBC) *output = calloc(1, sizeof(Dbc));
    else if (type == SQL_HANDLE_STMT)
    {
        Stmt *stmt = calloc(1, sizeof(Stmt));
        stmt->dbc = (Dbc *)input;
        *output = stmt;
    }
    else return SQL_ERROR;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE handle)
{
    free(handle);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV env, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER len)
{
    if (attribute == SQL_ATTR_ODBC_VERSION) ((Env *)env)->version = (int)(SQLLEN)value;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetEnvAttr(SQLHENV env, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER size, SQLINTEGER *len)
{
    if (value) *(SQLINTEGER *)value = attribute == SQL_ATTR_ODBC_VERSION ? ((Env *)env)->version : 0;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetConnectAttr(SQLHDBC dbc, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER len)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetConnectAttr(SQLHDBC dbc, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER size, SQLINTEGER *len)
{
    if (value) *(SQLUINTEGER *)value = 0; /* asked SQL_ATTR_CONNECTION_DEAD after an error: SQL_CD_FALSE */
    return SQL_SUCCESS;
}

/* PORT=9000;DRIVER=Tally ODBC Driver;SERVER={(host)} */
SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND window, SQLCHAR *in, SQLSMALLINT inLen, SQLCHAR *out,
    SQLSMALLINT outSize, SQLSMALLINT *outLen, SQLUSMALLINT completion)
{
    Dbc *dbc = (Dbc *)hdbc;
    dbc->diag.state[0] = 0;
    char cs[1024];
    text(in, inLen, cs, sizeof cs);
    strcpy(dbc->server, "localhost");
    strcpy(dbc->port, "9000");
    for (char *p = cs; *p;)
    {
        char *eq = strchr(p, '=');
        if (!eq) break;
        *eq = 0;
        char *value = eq + 1, *end;
        if (*value == '{')
        {
            value++;
            end = strchr(value, '}');
        }
        else end = strchr(value, ';');
        if (!end) end = value + strlen(value);
        char next = *end;
        *end = 0;
        while (isspace((unsigned char)*p)) p++;
        if (strcasecmp(p, "SERVER") == 0)
        {
            if (*value == '(') value++;
            snprintf(dbc->server, sizeof dbc->server, "%s", value);
            char *paren = strchr(dbc->server, ')');
            if (paren) *paren = 0;
        }
        else if (strcasecmp(p, "PORT") == 0) snprintf(dbc->port, sizeof dbc->port, "%s", value);
        p = next == 0 ? end : end + 1;
        if (*p == ';') p++;
    }
    SQLRETURN rc = askTally(dbc);
    if (rc != SQL_SUCCESS) return rc;
    text(in, inLen, cs, sizeof cs);
    SQLLEN n;
    rc = putString(cs, out, outSize, &n);
    if (outLen) *outLen = (SQLSMALLINT)n;
    return rc;
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC dbc)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC hdbc, SQLUSMALLINT info, SQLPOINTER value, SQLSMALLINT size, SQLSMALLINT *len)
{
    Dbc *dbc = (Dbc *)hdbc;
    const char *s = NULL;
    switch (info)
    {
        case SQL_DRIVER_ODBC_VER: s = "03.00"; break;
        case SQL_DRIVER_NAME: s = "tallyodbc.so"; break;
        case SQL_DBMS_VER: s = "01.00.0000"; break;
        default: return fail(&dbc->diag, "HY096", "Information type out of range");
    }
    SQLLEN n;
    SQLRETURN rc = putString(s, value, size, &n);
    if (len) *len = (SQLSMALLINT)n;
    return rc;
}

SQLRETURN SQL_API SQLSetStmtAttr(SQLHSTMT stmt, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER len)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetStmtAttr(SQLHSTMT stmt, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER size, SQLINTEGER *len)
{
    if (value) *(SQLULEN *)value = 0;
    return SQL_SUCCESS;
}

static void result(Stmt *stmt, const Column *columns, int ncols, int nrows)
{
    stmt->columns = columns;
    stmt->ncols = ncols;
    stmt->nrows = nrows;
    stmt->row = -1;
    stmt->hasResult = 1;
}

/* "select * from <company>.TallyUser.<table>": the table Company of the company open in Tally. */
SQLRETURN SQL_API SQLExecDirect(SQLHSTMT hstmt, SQLCHAR *sql, SQLINTEGER len)
{
    Stmt *stmt = (Stmt *)hstmt;
    Dbc *dbc = stmt->dbc;
    char query[2048], *from = query, *dot = NULL;
    stmt->diag.state[0] = 0;
    stmt->hasResult = 0;
    text(sql, len, query, sizeof query);
    while (isspace((unsigned char)*from)) from++;
    int ok = strncasecmp(from, "select", 6) == 0;
    for (from += ok ? 6 : 0; isspace((unsigned char)*from); from++);
    ok = ok && *from++ == '*';
    while (isspace((unsigned char)*from)) from++;
    ok = ok && strncasecmp(from, "from", 4) == 0 && isspace((unsigned char)from[4]);
    for (char *p = from; ok && *p; p++)
        if (strncasecmp(p, ".TallyUser.", 11) == 0) dot = p;
    if (!ok || !dot)
        return fail(&stmt->diag, "42000", "Syntax error: only select * from <company>.TallyUser.<table> is supported");
    from += 5;
    *dot = 0;
    char *table = dot + 11, *end = table + strlen(table);
    while (end > table && (isspace((unsigned char)end[-1]) || end[-1] == ';')) *--end = 0;
    while (isspace((unsigned char)*from)) from++;
    if (!dbc->open || strcasecmp(from, dbc->company[0]) != 0 || strcasecmp(table, "Company") != 0)
    {
        char message[512];
        snprintf(message, sizeof message, "Table %.200s.TallyUser.%.200s not found", from, table);
        return fail(&stmt->diag, "42S02", message);
    }
    for (int i = 0; i < MAXCOLS; i++) stmt->cells[0][i] = dbc->company[i];
    result(stmt, companyColumns, MAXCOLS, 1);
    return SQL_SUCCESS;
}

static int matches(SQLCHAR *pattern, SQLSMALLINT len, const char *value)
{
    char p[256];
    text(pattern, len, p, sizeof p);
    return pattern == NULL || p[0] == 0 || strcmp(p, "%") == 0 || strcasecmp(p, value) == 0;
}

/* One table, Company, in the catalog of the open company (schema TallyUser); none when no company is open. */
SQLRETURN SQL_API SQLTables(SQLHSTMT hstmt, SQLCHAR *catalog, SQLSMALLINT catalogLen, SQLCHAR *schema, SQLSMALLINT schemaLen,
    SQLCHAR *name, SQLSMALLINT nameLen, SQLCHAR *type, SQLSMALLINT typeLen)
{
    Stmt *stmt = (Stmt *)hstmt;
    Dbc *dbc = stmt->dbc;
    char types[256];
    stmt->diag.state[0] = 0;
    text(type, typeLen, types, sizeof types);
    int isTable = types[0] == 0;
    char *rest = NULL;
    for (char *t = strtok_r(types, ",", &rest); t && !isTable; t = strtok_r(NULL, ",", &rest))
    {
        while (*t == ' ' || *t == '\'') t++;
        isTable = strncasecmp(t, "TABLE", 5) == 0 && (t[5] == 0 || t[5] == '\'' || t[5] == ' ');
    }
    int rows = dbc->open && isTable && matches(catalog, catalogLen, dbc->company[0]) && matches(schema, schemaLen, "TallyUser")
        && matches(name, nameLen, "Company");
    stmt->cells[0][0] = dbc->company[0];
    stmt->cells[0][1] = "TallyUser";
    stmt->cells[0][2] = "Company";
    stmt->cells[0][3] = "TABLE";
    stmt->cells[0][4] = NULL;
    result(stmt, tableColumns, 5, rows);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT hstmt, SQLSMALLINT *count)
{
    Stmt *stmt = (Stmt *)hstmt;
    *count = stmt->hasResult ? (SQLSMALLINT)stmt->ncols : 0;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLRowCount(SQLHSTMT hstmt, SQLLEN *count)
{
    *count = -1;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT hstmt, SQLUSMALLINT col, SQLUSMALLINT field, SQLPOINTER value, SQLSMALLINT size,
    SQLSMALLINT *len, SQLLEN *number)
{
    Stmt *stmt = (Stmt *)hstmt;
    if (col < 1 || col > stmt->ncols) return fail(&stmt->diag, "07009", "Invalid descriptor index");
    const Column *c = &stmt->columns[col - 1];
    const char *s = NULL;
    SQLLEN v = 0;
    switch (field)
    {
        case SQL_DESC_NAME: s = c->name; break;
        case SQL_DESC_CONCISE_TYPE: v = c->type; break;
        case SQL_DESC_OCTET_LENGTH: case SQL_COLUMN_PRECISION: v = (SQLLEN)c->size; break;
        case SQL_DESC_NULLABLE: v = SQL_NULLABLE; break;
        case SQL_DESC_UPDATABLE: v = SQL_ATTR_READONLY; break;
        default: v = 0; break; /* scale, auto increment */
    }
    if (s)
    {
        SQLLEN n;
        SQLRETURN rc = putString(s, value, size, &n);
        if (len) *len = (SQLSMALLINT)n;
        return rc;
    }
    if (number) *number = v;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT hstmt)
{
    Stmt *stmt = (Stmt *)hstmt;
    if (!stmt->hasResult) return fail(&stmt->diag, "24000", "Invalid cursor state");
    if (stmt->row + 1 >= stmt->nrows)
    {
        stmt->row = stmt->nrows;
        return SQL_NO_DATA;
    }
    stmt->row++;
    memset(stmt->offset, 0, sizeof stmt->offset);
    return SQL_SUCCESS;
}

/* Text as UTF-16 in pieces as the buffer allows (SQL_SUCCESS_WITH_INFO 01004 while some is left), dates as DATE_STRUCT. */
SQLRETURN SQL_API SQLGetData(SQLHSTMT hstmt, SQLUSMALLINT col, SQLSMALLINT target, SQLPOINTER value, SQLLEN size, SQLLEN *len)
{
    Stmt *stmt = (Stmt *)hstmt;
    stmt->diag.state[0] = 0;
    if (stmt->row < 0 || stmt->row >= stmt->nrows) return fail(&stmt->diag, "24000", "Invalid cursor state");
    if (col < 1 || col > stmt->ncols) return fail(&stmt->diag, "07009", "Invalid descriptor index");
    const char *cell = stmt->cells[stmt->row][col - 1];
    const Column *c = &stmt->columns[col - 1];
    SQLLEN *offset = &stmt->offset[col - 1];
    if (cell == NULL || (c->type == SQL_TYPE_DATE && cell[0] == 0))
    {
        if (len) *len = SQL_NULL_DATA;
        return SQL_SUCCESS;
    }
    char iso[11];
    if (c->type == SQL_TYPE_DATE)
    {
        /* Tally's XML dates are yyyymmdd */
        snprintf(iso, sizeof iso, "%.4s-%.2s-%.2s", cell, cell + 4, cell + 6);
        if (target == SQL_C_TYPE_DATE)
        {
            int y, m, d;
            sscanf(iso, "%d-%d-%d", &y, &m, &d);
            DATE_STRUCT date = { (SQLSMALLINT)y, (SQLUSMALLINT)m, (SQLUSMALLINT)d };
            memcpy(value, &date, sizeof date);
            if (len) *len = sizeof date;
            return SQL_SUCCESS;
        }
        cell = iso;
    }
    if (target == SQL_C_WCHAR)
    {
        /* UTF-8 to UTF-16 */
        SQLWCHAR wide[1024];
        SQLLEN n = 0;
        for (const unsigned char *p = (const unsigned char *)cell; *p && n < 1023;)
        {
            unsigned int u = *p++;
            if (u >= 0xE0 && p[0] && p[1]) { u = ((u & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
            else if (u >= 0xC0 && p[0]) { u = ((u & 0x1F) << 6) | (p[0] & 0x3F); p++; }
            wide[n++] = (SQLWCHAR)u;
        }
        SQLLEN left = n - *offset / (SQLLEN)sizeof(SQLWCHAR);
        if (*offset > 0 && left <= 0) return SQL_NO_DATA;
        if (len) *len = left * (SQLLEN)sizeof(SQLWCHAR);
        SQLLEN room = size / (SQLLEN)sizeof(SQLWCHAR) - 1;
        if (room < 0) return SQL_SUCCESS_WITH_INFO;
        SQLLEN give = left < room ? left : room;
        memcpy(value, wide + *offset / sizeof(SQLWCHAR), give * sizeof(SQLWCHAR));
        ((SQLWCHAR *)value)[give] = 0;
        *offset += give * (SQLLEN)sizeof(SQLWCHAR);
        if (give < left)
        {
            fail(&stmt->diag, "01004", "String data, right truncated");
            return SQL_SUCCESS_WITH_INFO;
        }
        return SQL_SUCCESS;
    }
    return fail(&stmt->diag, "07006", "Restricted data type attribute violation");
}

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT hstmt)
{
    return SQL_NO_DATA;
}

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT hstmt, SQLUSMALLINT option)
{
    if (option == SQL_DROP) return SQLFreeHandle(SQL_HANDLE_STMT, hstmt);
    if (option == SQL_CLOSE) ((Stmt *)hstmt)->hasResult = 0;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetDiagRec(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT record, SQLCHAR *state, SQLINTEGER *native,
    SQLCHAR *message, SQLSMALLINT size, SQLSMALLINT *len)
{
    Diag *d = diagOf(type, handle);
    if (record != 1 || d->state[0] == 0) return SQL_NO_DATA;
    if (state) memcpy(state, d->state, 6);
    if (native) *native = 0;
    SQLLEN n;
    SQLRETURN rc = putString(d->message, message, size, &n);
    if (len) *len = (SQLSMALLINT)n;
    return rc;
}


/* Not called, but unixODBC reads a driver's errors only when it has this one too. */
SQLRETURN SQL_API SQLGetDiagField(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT record, SQLSMALLINT field, SQLPOINTER value,
    SQLSMALLINT size, SQLSMALLINT *len)
{
    return SQL_NO_DATA;
}
