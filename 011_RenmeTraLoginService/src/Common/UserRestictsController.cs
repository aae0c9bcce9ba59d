using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;

namespace RenmeTra.Login.Service.Common
{
}
