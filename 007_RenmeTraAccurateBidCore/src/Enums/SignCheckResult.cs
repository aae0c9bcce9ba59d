/*
 * Lists the outcomes a signature check can report, from missing signature pages to document
 * integrity and signature results.
 */
namespace RenmeTra.AccurateBid.Core.Enums
{
	/// <summary>
	/// 签章检查结果
	/// </summary>
	public enum SignCheckResult
	{
		/// <summary>
		/// No member sets an explicit value, so values number from 0 in order: Complete is 0 and
		/// the default, and AllChecksPassed is 11. Inserting a member before others shifts every
		/// later stored value.
		/// </summary>
		Complete,
		ContainsNoSignPage,
		NoSign,
		InValidSign,
		ContainNoFRSignPage,
		ContainNoGZSignPage,
		DWErrSign,
		ContainNoFRAndGZSignPage,
		ContainNoFRSignPageAndDWErrSign,
		ContainNoGZSignPageAndDWErrSign,
		ContainNoFRGZSignPageAndDWErrSign,
		AllChecksPassed,
		DocumentSignatureCheckPassed,
		DocumentSignatureCheckFailed,
		DocumentIntegrityCheckFailed,
		DocumentIntegrityCheckPassedButDocumentSignatureCheckFailed,
		DocumentIntegrityCheckFailedButDocumentSignatureCheckPassed,
		DocumentSignatureCheckPassedButNotLocatedOnCompatibleCA,
		DocumentSignatureCheckFailedButLocatedOnCompatibleCA
	}
}
