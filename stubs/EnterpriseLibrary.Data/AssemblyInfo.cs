// Enterprise Library Data stand-in: Alvorio.Data shares its SQLite connection-string and table-loading helpers.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Alvorio.Data")]
