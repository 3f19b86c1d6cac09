<?xml version="1.0" encoding="utf-8"?>
<!-- Turns one AML topic (the markup of Settings.Template) into one HTML page for Helper's preview. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" indent="yes"/>

	<xsl:template match="/article">
		<html>
			<head>
				<title><xsl:value-of select="@title"/></title>
			</head>
			<body>
				<h1><xsl:value-of select="@title"/></h1>
				<xsl:apply-templates/>
			</body>
		</html>
	</xsl:template>

	<xsl:template match="section">
		<h2><xsl:value-of select="@title"/></h2>
		<xsl:apply-templates/>
	</xsl:template>

	<xsl:template match="p">
		<p><xsl:apply-templates/></p>
	</xsl:template>

	<!-- helper:KEYWORD hrefs stay as they are, so the form's Navigating handler gets them. -->
	<xsl:template match="link">
		<a href="{@url}">
			<xsl:apply-templates/>
			<xsl:if test="not(node())"><xsl:value-of select="@url"/></xsl:if>
		</a>
	</xsl:template>

	<xsl:template match="list[@type='number']">
		<ol><xsl:apply-templates/></ol>
	</xsl:template>

	<xsl:template match="list">
		<ul><xsl:apply-templates/></ul>
	</xsl:template>

	<xsl:template match="item">
		<li><xsl:apply-templates/></li>
	</xsl:template>

	<xsl:template match="codeInline">
		<code><xsl:apply-templates/></code>
	</xsl:template>

	<xsl:template match="codeBlock">
		<pre><xsl:apply-templates/></pre>
	</xsl:template>

	<xsl:template match="note">
		<div class="note"><xsl:apply-templates/></div>
	</xsl:template>

	<xsl:template match="cite">
		<cite><xsl:apply-templates/></cite>
	</xsl:template>

	<xsl:template match="emphasize">
		<em><xsl:apply-templates/></em>
	</xsl:template>
</xsl:stylesheet>
